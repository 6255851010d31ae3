/*
 * Runs the popup that opens when an unlocked level tile is clicked. It records the chosen world
 * and level in GameStateManager, labels the popup, and animates it in with a scale tween and a
 * flash-overlay alpha tween. While the popup is visible, the grid's tiles and scroll colliders are
 * switched off; closing switches them back on and rechecks the key button. PlayLevel reverses the
 * scene colour tween and loads the Game scene when that tween finishes. The other popup managers
 * call its Disable and Enable methods to block the same input.
 */
using UnityEngine;

public class LevelSelectedMenuManager : MonoBehaviour {

    public GameObject SelectedLevelMenuObj;
    public UILabel worldLevelLabel;
    public TweenAlpha flashTween;
    public TweenScale menuTween;
    public TweenColor sceneTween;
    public AnimationCurve menuTweenIn;
    public AnimationCurve menuTweenOut;
    public BoxCollider ScreenViewBoxCollider;
    public BoxCollider ScrollbarBoxCollider;
    public static LevelSelectedMenuManager instance = null;
    /// <summary>
    /// Static, so it reflects the last ShowMenu or CloseMenu on any instance.
    /// </summary>
    public static bool isVisible = false;
    /// <summary>
    /// Guards PlayLevel. Nothing in this class sets it back to false.
    /// </summary>
    private bool isLoading = false;

    //singleton
    public static LevelSelectedMenuManager GetInstance()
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

    // Use this for initialization
    void Start ()
    {
	
    }
	
    // Update is called once per frame
    void Update ()
    {
	
    }

    /// <summary>
    /// Returns before touching any state when the popup object is unassigned, so the selection is
    /// not recorded either.
    /// </summary>
    public void ShowMenu(int world, int level)
    {
        if(SelectedLevelMenuObj != null)
        {
            SelectedLevelMenuObj.SetActive(true);
        }
        else
        {
            return;
        }

        var gameStateManager = GameStateManager.GetInstance();

        if(gameStateManager)
        {
            gameStateManager.selectedLevelId = level;
            gameStateManager.selectedWorldId = world;
        }


        // For example, world 2, level 42 gives "world 2, level ?", because ids above 40 hide their
        // number.
        worldLevelLabel.text = SetMenuText(world,level);

        flashTween.from = 0f;
        flashTween.to = 0.66f;
        flashTween.tweenFactor = 0.0f;

        menuTween.from = new Vector3(0,0,0);
        menuTween.to = new Vector3(1,1,1);
        menuTween.tweenFactor = 0.0f;
        menuTween.animationCurve = menuTweenIn;

        //clear all events
        menuTween.onFinished.Clear();


        // The callbacks were cleared just before this, so a hide callback added by an earlier
        // CloseMenu cannot fire at the end of this opening tween.
        menuTween.PlayForward();
        flashTween.PlayForward();

        isVisible = true;
        DisableButtons();
        DisableLevels();
        DisableScrollBar();
    }

    /// <summary>
    /// Disabling both colliders stops touches from dragging the scroll view or its bar.
    /// </summary>
    public void DisableScrollBar()
    {
        ScreenViewBoxCollider.enabled = false;
        ScrollbarBoxCollider.enabled = false;
    }

    public void EnableScrollBar()
    {
        ScreenViewBoxCollider.enabled = true;
        ScrollbarBoxCollider.enabled = true;
    }

    public void DisableLevels()
    {
        var generator = Grid.LevelSelectGridRenderer.GetInstance();
        if(generator)
        {
            generator.Disablelevels();
        }

    }

    /// <summary>
    /// Also asks LevelSelectManager to refresh its key button, so closing any popup that calls this
    /// rechecks it.
    /// </summary>
    public void EnableLevels()
    {
        var generator = Grid.LevelSelectGridRenderer.GetInstance();
        if(generator)
        {
            generator.EnableLevels();
        }

        var buttonManager = LevelSelectManager.GetInstance();
        if(buttonManager != null)
            buttonManager.CheckKeyButtonState();
    }

    public void DisableButtons()
    {

    }

    public void EnableButtons()
    {

    }

    private string SetMenuText(int world, int level)
    {
        string levelLabel = level.ToString();
        if(level > 40)
            levelLabel = "?";

        return "world " + world.ToString() +  ", level " + levelLabel;
    }

    public void CloseMenu()
    {
        //play sound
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
        menuTween.duration = 0.33f;
        menuTween.animationCurve = menuTweenOut;

        // CloseMenu appends the hide callback and ShowMenu clears it again, so it fires only at
        // the end of a closing tween.
        menuTween.onFinished.Add(new EventDelegate(OnFinishedTween));

        menuTween.PlayForward();
        flashTween.PlayForward();

        isVisible = false;
        EnableLevels();
        EnableScrollBar();
        EnableButtons();
    }

    public void PlayLevel()
    {
        if(AudioManager.GetInstance() != null)
            AudioManager.GetInstance().PlayClick();

        // A second press while the fade runs would swap the fade back and load the scene twice.
        if(isLoading)
            return;
        isLoading = true;

        // LoadScene runs when the reversed scene tween ends, so the scene switches only after the
        // fade completes.
        sceneTween.AddOnFinished(new EventDelegate.Callback(LoadScene));

        //swap from and to in order to reverse the tween
        var delta = sceneTween.from; 
        sceneTween.from = sceneTween.to;
        sceneTween.to = delta;
        sceneTween.delay = 0f;
        sceneTween.tweenFactor = 0.0f;
        sceneTween.PlayForward();
    }

    public void OnFinishedTween()
    {
        if(SelectedLevelMenuObj != null)
        {
            SelectedLevelMenuObj.SetActive(false);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Switches to game music, then loads the Game scene in Single mode, which replaces all open
    /// scenes.
    /// </summary>
    internal void LoadScene()
    {
        if(AudioManager.GetInstance() != null)
            AudioManager.GetInstance().SwitchToGameMusic();

        UnityEngine.SceneManagement.SceneManager.LoadScene("Game", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }
}
