/*
 * Drives the level-complete panel. Show slides it in from above the screen, then starts the star
 * and text animations. HideAndLoadNextLevelIfExist slides it down, then reloads the game scene or
 * returns to level select. Start places the panel one screen height up using the first UIRoot, and
 * Awake keeps one instance and destroys duplicates.
 */
using UnityEngine;

public class WinMenuManager : MonoBehaviour {

	public Transform StarBanner;
	public Transform TextBanner;
    public Transform FacebookBanner;


    public AnimationCurve outAnimationCurve;
    TweenPosition positionTween;

    void Start()
    {
        positionTween = GetComponent<TweenPosition>();
        var root = UIRoot.list[0];
        if (root != null)
        {
            positionTween.from = new Vector3(0,root.activeHeight);
            this.transform.localPosition = new Vector3(0,root.activeHeight);
        }
    }

    public static WinMenuManager instance = null;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public static WinMenuManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Writes the level into the child named number under TextBanner; a level of 40 or more shows a
    /// question mark instead.
    /// </summary>
    public void SetLevelText(int level)
    {
        Transform text = TextBanner.Find("number");
        if (text != null)
        {
            UILabel label = text.GetComponent<UILabel>();
            if (label)
            {
                if (level < 40)
                {
                    label.text = "" + level;
                }
                else
                {
                    label.text = "?";
                }
            } 
        } 
    }

	/// <summary>
	/// Picks which StarBanner children to animate from the star count. A count of 1 plays only the
	/// third child, 2 plays the first and second, and any other count, including 0, plays all
	/// three. Then each direct TextBanner child's TweenLabel is played.
	/// </summary>
	public void playChildAnimations() 
	{
		SceneStarManager starManager = SceneStarManager.GetInstance ();
		int starCount = starManager.GetStarCount();
		int[] stars;
        if (starCount == 1)
        {
            stars = new int[] { 3 }; 
        }
        else if (starCount == 2)
        {
            stars = new int[] { 1, 2 }; 
        }    
        else
        {
            stars = new int[] { 1, 2 , 3 }; 
        }

		for ( int i = 0; i < stars.Length; i++ ) {
			int j = stars [i];
			Transform child = StarBanner.transform.GetChild (j - 1);
			if (child != null) {
				UITweener[] childtweens = child.GetComponentsInChildren<UITweener> ();
				foreach (UITweener childtween in childtweens ) {
					childtween.PlayForward ();
				}
			}
		}

		foreach (Transform childt in TextBanner.transform) {
			TweenLabel childtween = childt.GetComponent<TweenLabel> ();
			if (childtween != null) {
				childtween.PlayForward ();
			}
		}
	}

    /// <summary>
    /// Nothing moves unless a MenuFlashManager exists. The empty delegate replaces the flash's
    /// finish callback before it restarts. The star animations are chained to the end of the
    /// panel's slide-in.
    /// </summary>
    public void Show()
    {
        MenuFlashManager flashManager = MenuFlashManager.GetInstance();
        if (flashManager != null)
        {
            flashManager.SetOnFinished( new EventDelegate());
            flashManager.ResetTween(true);
            flashManager.PlayForward();
            if (positionTween != null)
            {
                positionTween.SetOnFinished(new EventDelegate(playChildAnimations));
                positionTween.PlayForward();
            }
        }     
    }

    public void HideAndLoadNextLevelIfExist()
    {
        AudioManager audioManager = AudioManager.GetInstance();
        if (audioManager != null)
        {
            audioManager.PlayClick();
        }
        if (positionTween != null)
        {
            GameController gc = GameController.GetInstance();
            GameStateManager gameState = GameStateManager.GetInstance();
            // The id is advanced before the callback is chosen, so finishing level 20 sets it to
            // 21 and goes to level select instead of reloading.
            gameState.selectedLevelId++;
            if (gameState.selectedLevelId > 20)
            {
                positionTween.SetOnFinished(new EventDelegate(gc.GoToLevelSelect));
            } else {
                positionTween.SetOnFinished(new EventDelegate(gc.ReloadGameScene));
            }
            // Starting from the current position avoids a jump. The factor is rewound because the
            // same tween may have finished in Show.
            positionTween.from = this.transform.localPosition;
            var root = UIRoot.list[0];
            if (root != null)
            {
                positionTween.to = new Vector3(0, -root.activeHeight);
            }
            positionTween.tweenFactor = 0f;
            positionTween.animationCurve = outAnimationCurve;
            positionTween.duration = .75f;
            positionTween.delay = 0;
            positionTween.PlayForward();
        }
    }
}
