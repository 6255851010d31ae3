/*
 * Drives the start menu. Button handlers play click sounds, read and toggle settings held by the
 * GameStateManager singleton, and scale the options and store panels in and out with tweens on a
 * shared darkening wall. Every singleton lookup is null-checked, so a missing manager only skips
 * the parts that need it. While the options panel is open, the play, options and log-in buttons
 * are disabled, and HideOptions enables them again.
 */
using UnityEngine;

public class StartMenuManager : MonoBehaviour {

    #region variables
    //--------Public  members--------//
    public Transform BlackWall;
    /// <summary>
    /// Panels expected to carry a TweenScale; they are scaled from 0 to 1 to show them and back to
    /// 0 to hide them.
    /// </summary>
    public GameObject OptionsMenu;
    public GameObject StoreMenu;
    /// <summary>
    /// Easing curves: CurveIn drives the 0.66 s opening scale and CurveOut the 0.33 s closing one.
    /// </summary>
    public AnimationCurve CurveIn;
    public AnimationCurve CurveOut;
    public UIButton buttonFacebookLogOut;
    public UIButton buttonFacebookLogIn;
    public UIButton ButtonNoAds;
    public UIButton ButtonPlay;
    public UIButton buttonOptions;
    public UIButton buttonShowHints;
    public UIButton buttonMusic;
    public UIButton buttonAudio;
    #endregion

    #region methods

    //--------Public methods--------//

    public void PlayButton()
    {

        AudioManager am = AudioManager.GetInstance();
        if (am != null)
        {
            am.PlayClick();
        }

        // Loading the next scene is left to the flash manager; if it is absent, the button only
        // sounds the click.
        MenuFlashManager flashManager = MenuFlashManager.GetInstance();
        if (flashManager)
        {
            flashManager.PlayNextScene(1);
        }
    }

    void Start()
    {
        // Sets the hints label from the stored setting before the player can toggle it.
        UpdateButtonShowHints();
        // The genuine flag is only consulted where the platform reports that the check is
        // available.
        if (Application.genuineCheckAvailable && !Application.genuine)
        {
            // Obviously this should not be from a pirated storespace!! So set play button to disabled!
            ButtonPlay.isEnabled = false;
        }
    }

    public void ChangeStateButtonShowHints()
    {
        AudioManager am = AudioManager.GetInstance();
        if (am != null)
        {
            am.PlayClick();
        }

        GameStateManager sm = GameStateManager.GetInstance();

        if (sm != null)
        {
            // Toggle the value of ShowHints from within the startmenu
            sm.UpdateHintsState(!sm.ShowHints);
            // The label is refreshed after the state change so it shows the new value.
            UpdateButtonShowHints();
        }


    }

    /// <summary>
    /// Does nothing unless the state manager and the hints button both exist and the button has a
    /// UILabel child.
    /// </summary>
    public void UpdateButtonShowHints()
    {
        GameStateManager sm = GameStateManager.GetInstance();
        if (sm != null && buttonShowHints != null)
        {
            UILabel label = buttonShowHints.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                if (sm.ShowHints)
                {
                    label.text = "Hints: ON";
                }
                else
                {
                    label.text = "Hints: OFF";
                }
            }
        }
    }

    public void StartTutorial()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Tutorial", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

    private void Update()
    {
        // Keeps a shared timestamp on the state manager. An Escape press within 2 seconds of the
        // last recorded one returns early; otherwise the current time is recorded. For example, a
        // press at 10.0 s records 10.0, a repeat at 11.5 s is ignored, and one at 12.1 s records
        // again.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameStateManager gameStateManager = GameStateManager.GetInstance();
            if (gameStateManager != null)
            {
                // This is a temporary solution because pressing the android backbutton results into madness. The escape button will seem to be pressed multiple times.
                if (Time.realtimeSinceStartup - gameStateManager.EscapeTimer < 2.0f)
                {
                    return;
                }
                else
                {
                    gameStateManager.EscapeTimer = Time.realtimeSinceStartup;
                }
            }
        }
    }


    /// <summary>
    /// Prepares the menu for the options panel. It shows a cross over the audio and music buttons
    /// for each setting that is off, then disables the buttons that sit behind the panel. The
    /// crosses are only ever turned on here, never off, and only when ButtonNoAds is assigned.
    /// </summary>
    public void SetButtonStates()
    {
        if (ButtonNoAds != null)
        {
            GameStateManager gameStateManager = GameStateManager.GetInstance();
            if (gameStateManager != null)
            {
                if (!gameStateManager.PlayAudio)
                {
                    // buttonAudio and buttonMusic are not null-checked, so they must be assigned
                    // whenever ButtonNoAds is.
                    Transform crossT = buttonAudio.transform.Find("cross");
                    if (crossT)
                    {
                        UISprite crossUI = crossT.GetComponent<UISprite>();
                        if (crossUI)
                        {
                            crossUI.enabled = true;
                        }
                    }
                }

                if (!gameStateManager.PlayMusic)
                {
                    Transform crossT = buttonMusic.transform.Find("cross");
                    if (crossT)
                    {
                        UISprite crossUI = crossT.GetComponent<UISprite>();
                        if (crossUI)
                        {
                            crossUI.enabled = true;
                        }
                    }
                }
            }
        }

        if (ButtonPlay != null)
        {
            ButtonPlay.isEnabled = false;
        }
        if (buttonOptions != null)
        {
            buttonOptions.isEnabled = false;
        }

        if (buttonFacebookLogIn != null)
        {
            buttonFacebookLogIn.isEnabled = false;
        }
    }

    public void ShowOptions()
    {
        AudioManager am = AudioManager.GetInstance();
        if (am != null)
        {
            am.PlayClick();
        }

        // Called before the tweens so the buttons behind the panel cannot be pressed during the
        // opening animation.
        SetButtonStates();

        TweenColor colorT = BlackWall.GetComponent<TweenColor>();

        if (colorT != null)
        {
            colorT.from = Color.clear;
            // A grey at alpha 69/255, about 27 percent, dims the scene behind the panel.
            colorT.to = new Color32(69, 69, 69, 69);
            // Resetting tweenFactor to 0 makes PlayForward run from the start, even if the tween
            // finished earlier.
            colorT.tweenFactor = 0.0f;
            colorT.PlayForward();
        }

        TweenScale t = OptionsMenu.GetComponent<TweenScale>();

        if (t != null)
        { 
            t.from = new Vector3(0, 0, 0);
            t.to = new Vector3(1, 1, 1);
            t.animationCurve = CurveIn;
            t.duration = 0.66f;
            t.tweenFactor = 0.0f;
            t.PlayForward();
        }
    }

    public void HideOptions()
    {
        AudioManager am = AudioManager.GetInstance();
        if (am != null)
        {
            am.PlayClickBack();
        }

        TweenColor colorT = BlackWall.GetComponent<TweenColor>();

        if (colorT != null)
        {
            // The from and to values are swapped compared with ShowOptions, so the wall fades back
            // to clear.
            colorT.to = Color.clear;
            colorT.from = new Color32(69, 69, 69, 69);
            colorT.tweenFactor = 0.0f;
            colorT.PlayForward();
        }

        TweenScale t = OptionsMenu.GetComponent<TweenScale>();

        if (t != null)
        {
            t.from = new Vector3(1, 1, 1);
            t.to = new Vector3(0, 0, 0);
            t.animationCurve = CurveOut;
            t.duration = 0.33f;
            t.tweenFactor = 0.0f;
            t.PlayForward();
        }


        // Not pressing the visible buttons so unhide
        if (ButtonPlay != null)
        {
            ButtonPlay.isEnabled = true;
        }
        if (buttonOptions != null)
        {
            buttonOptions.isEnabled = true;
        }

        if (buttonFacebookLogIn != null)
        {
            buttonFacebookLogIn.isEnabled = true;
        }
    }

    /// <summary>
    /// Uses the same open animation as the options panel, applied to StoreMenu, but plays no click
    /// sound and disables no buttons.
    /// </summary>
    public void ShowStore()
    {
        TweenColor colorT = BlackWall.GetComponent<TweenColor>();

        if (colorT != null)
        {
            colorT.from = Color.clear;
            colorT.to = new Color32(69, 69, 69, 69);
            colorT.tweenFactor = 0.0f;
            colorT.PlayForward();
        }

        TweenScale t = StoreMenu.GetComponent<TweenScale>();
        if (t != null)
        {
            t.from = new Vector3(0, 0, 0);
            t.to = new Vector3(1, 1, 1);
            t.animationCurve = CurveIn;
            t.duration = 0.66f;
            t.tweenFactor = 0.0f;
            t.PlayForward();
        }
    }

    public void HideStore()
    {
        TweenColor colorT = BlackWall.GetComponent<TweenColor>();

        if (colorT != null)
        {
            colorT.to = Color.clear;
            colorT.from = new Color32(69, 69, 69, 69);
            colorT.tweenFactor = 0.0f;
            colorT.PlayForward();
        }

        TweenScale t = StoreMenu.GetComponent<TweenScale>();
        if (t != null)
        {
            t.from = new Vector3(1, 1, 1);
            t.to = new Vector3(0, 0, 0);
            t.animationCurve = CurveOut;
            t.duration = 0.33f;
            t.tweenFactor = 0.0f;
            t.PlayForward();
        }
    }

    /// <summary>
    /// Plays the click, then opens the privacy policy page through Application.OpenURL.
    /// </summary>
    public void ShowPrivacyPolicy()
    {
        AudioManager am = AudioManager.GetInstance();
        if (am != null)
        {
            am.PlayClick();
        }

        Application.OpenURL("http://www.studio.example/category/privacy-policy/");
    }

    /// <summary>
    /// Both account handlers only play the click sound.
    /// </summary>
    public void FacebookLogout()
    {
        AudioManager am = AudioManager.GetInstance();
        if (am != null)
        {
            am.PlayClick();
        }
    }

    public void ConnectToFacebook()
    {
        AudioManager am = AudioManager.GetInstance();
        if (am != null)
        {
            am.PlayClick();
        }
    }

    /// <summary>
    /// Flips the music flag, passes the new value to the state manager, and shows the cross exactly
    /// when music is off; buttonMusic must be assigned.
    /// </summary>
    public void SetMusicState()
    {
        GameStateManager gameStateManager = GameStateManager.GetInstance();
        if (gameStateManager != null)
        {
            gameStateManager.PlayMusic = !gameStateManager.PlayMusic;
            gameStateManager.UpdateMusicState(gameStateManager.PlayMusic);

            Transform crossT = buttonMusic.transform.Find("cross");
            if (crossT)
            {
                UISprite crossUI = crossT.GetComponent<UISprite>();
                if (crossUI)
                {
                    crossUI.enabled = !gameStateManager.PlayMusic;
                }
            }
        }
    }

    /// <summary>
    /// Does the same toggle for sound effects through UpdateTunesState, with the cross on
    /// buttonAudio.
    /// </summary>
    public void SetAudioState()
    {
        GameStateManager gameStateManager = GameStateManager.GetInstance();
        if (gameStateManager != null)
        {
            gameStateManager.PlayAudio = !gameStateManager.PlayAudio;
            gameStateManager.UpdateTunesState(gameStateManager.PlayAudio);

            Transform crossT = buttonAudio.transform.Find("cross");
            if (crossT)
            {
                UISprite crossUI = crossT.GetComponent<UISprite>();
                if (crossUI)
                {
                    crossUI.enabled = !gameStateManager.PlayAudio;
                }
            }
        }
    }


    #endregion
}
