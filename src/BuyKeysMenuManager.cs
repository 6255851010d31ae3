/*
 * Shows and hides a popup by playing an NGUI scale tween on its root and an alpha tween on a flash
 * overlay, and blocks the level-select grid and scroll bar while it is open. A scene instance
 * registers itself as the static instance in Awake, so callers reach it through GetInstance.
 * ShowMenu and CloseMenu reuse the same two tweens: they rewrite the endpoints, rewind tweenFactor
 * to 0 and call PlayForward instead of playing in reverse. The root object is only deactivated by
 * OnFinishedTween, which CloseMenu hooks onto the scale tween.
 */
using UnityEngine;

public class BuyKeysMenuManager : MonoBehaviour {

    public GameObject goMenu;
    public TweenAlpha flashTween;
    public TweenScale menuTween;
    public TweenColor sceneTween;
    public AnimationCurve menuTweenIn;
    public AnimationCurve menuTweenOut;

    public UILabel label3keys;
    public UILabel label10keys;
    public UILabel label20keys;
    public UILabel label99keys;

    public static BuyKeysMenuManager instance = null;

    //singleton
    public static BuyKeysMenuManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Only the first instance to wake takes the static slot. Later ones are ignored but stay
    /// alive.
    /// </summary>
    public void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    public void ShowMenu()
    {
        if(goMenu != null)
        {
            goMenu.SetActive(true);
        }
        else
        {
            return;
        }

        //play sound
        if(AudioManager.GetInstance() != null)
            AudioManager.GetInstance().PlayClick();

        flashTween.from = 0f;
        flashTween.to = 0.66f;
        flashTween.tweenFactor = 0.0f;

        menuTween.from = new Vector3(0,0,0);
        menuTween.to = new Vector3(1,1,1);
        menuTween.tweenFactor = 0.0f;
        menuTween.animationCurve = menuTweenIn;

        //clear all events
        menuTween.onFinished.Clear();


        // The callbacks were cleared just before this, so an OnFinishedTween left by an earlier
        // CloseMenu cannot deactivate the menu when this opening tween ends.
        menuTween.PlayForward();
        flashTween.PlayForward();

        var levelMenu =  LevelSelectedMenuManager.GetInstance();
        if(levelMenu != null)
        {
            levelMenu.DisableButtons();
            levelMenu.DisableLevels();
            levelMenu.DisableScrollBar();
        }
    }

    public void CloseMenu()
    {
        if(AudioManager.GetInstance() != null)
            AudioManager.GetInstance().PlayClickBack();
        //set the flash wall tween in reverse
        flashTween.from = 0.66f;
        flashTween.to = 0f;
        flashTween.tweenFactor = 0.0f;

        //set the scale tween in reverse
        menuTween.from = new Vector3(1,1,1);
        menuTween.to = new Vector3(0f, 0f, 0f);
        menuTween.tweenFactor = 0.0f;
        // Only the closing path sets duration, so a later ShowMenu keeps 0.33 seconds as well.
        menuTween.duration = 0.33f;
        menuTween.animationCurve = menuTweenOut;

        menuTween.onFinished.Add(new EventDelegate(OnFinishedTween));

        menuTween.PlayForward();
        flashTween.PlayForward();

        var levelMenu =  LevelSelectedMenuManager.GetInstance();
        if(levelMenu != null)
        {
            levelMenu.EnableLevels();
            levelMenu.EnableScrollBar();
            levelMenu.EnableButtons();
        }
    }

    /// <summary>
    /// Runs when the closing scale tween ends. Hiding the menu earlier would cut the shrink
    /// animation off.
    /// </summary>
    public void OnFinishedTween()
    {
        if(goMenu != null)
        {
            goMenu.SetActive(false);
        }
        else
        {
            return;
        }
    }

    // Use this for initialization
    void Start () {
	
    }
	
    // Update is called once per frame
    void Update () {
	
    }
}
