/*
 * Shows the popup for a locked world, stating how many more stars it needs, and animates it in and
 * out with the same scale and flash-overlay tweens as the other popups. While it is open, it
 * disables the level grid and scroll colliders through LevelSelectedMenuManager, and closing
 * re-enables them. The root object is hidden by OnFinishedTween once the closing scale tween ends.
 */
using UnityEngine;

public class WorldUnlockMenuManager : MonoBehaviour {

    public GameObject goMenu;
    public UILabel starMenuLabel;
    public TweenAlpha flashTween;
    public TweenScale menuTween;
    public TweenColor sceneTween;
    public AnimationCurve menuTweenIn;
    public AnimationCurve menuTweenOut;

    public static WorldUnlockMenuManager instance = null;

    //singleton
    public static WorldUnlockMenuManager GetInstance()
    {
        return instance;
    }

    public void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    public void ShowMenu(int world)
    {
        if(goMenu != null)
        {
            goMenu.SetActive(true);
        }
        else
        {
            return;
        }

        var gameStateManager = GameStateManager.GetInstance();

        if(gameStateManager)
        {
            gameStateManager.selectedWorldId = world;
        }

        var unlockArray = WorldManager.UnlockWorldStarCount;
        // Shows the threshold minus the current total, so world 4 with 100 stars shows 40. A total
        // above the threshold yields a negative number.
        if(starMenuLabel != null && world > 0 && world <= unlockArray.Length)
        {
            var count = WorldManager.UnlockWorldStarCount[world-1];
            count -= gameStateManager.GetTotalScore();
            starMenuLabel.text = count.ToString();
        }

        flashTween.from = 0f;
        flashTween.to = 0.66f;
        flashTween.tweenFactor = 0.0f;

        menuTween.from = new Vector3(0,0,0);
        menuTween.to = new Vector3(1,1,1);
        menuTween.tweenFactor = 0.0f;
        menuTween.animationCurve = menuTweenIn;

        //clear all events
        menuTween.onFinished.Clear();
        // The callbacks were cleared just before this, so a hide callback from an earlier close
        // cannot end this opening tween by deactivating the menu.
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
        //set the flash wall tween in reverse
        flashTween.from = 0.66f;
        flashTween.to = 0f;
        flashTween.tweenFactor = 0.0f;

        //set the scale tween in reverse
        menuTween.from = new Vector3(1,1,1);
        menuTween.to = new Vector3(0f, 0f, 0f);
        menuTween.tweenFactor = 0.0f;
        // Only closing sets the duration, so the next ShowMenu also grows the popup over 0.33
        // seconds.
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
    /// Called when the closing scale tween finishes, so the popup shrinks fully before its object
    /// is deactivated.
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
