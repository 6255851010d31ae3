/*
 * Runs one level scene. Start mirrors the music and audio settings onto the buttons' cross
 * sprites, loads the selected level into GameGridRenderer, reverses the wall transition and hides
 * the menu. R reloads the scene after a flash transition, and Escape returns to level select. The
 * menu fades by replaying the TweenColor components gathered from menuObject's children in Start,
 * so Start must run before ShowOrHideMenu. Settings toggles go to GameStateManager, which
 * AudioManager reads every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Grid;
using UnityEngine.SceneManagement;

// this game controller exists only for one level scene instance

public class GameController : MonoBehaviour
{
	private static GameController gameController = null;

	public TweenAlpha menuBackgroundTween;

	public GameObject menuObject;
	public GameObject menuReloadButton;

	public UIButton buttonMusic;
	public UIButton buttonAudio;

	private GameGridRenderer gameGridRenderer = null;

	/// <summary>
	/// Static, so it survives the scene; Start resets it to false while hiding the menu.
	/// </summary>
	public static bool isMenuVisible = false;

	private List<TweenColor> menuTweens = new List<TweenColor>();

	/// <summary>
	/// When true, Update pulses the reload button about every three seconds.
	/// </summary>
	[HideInInspector]
	public bool playReloadButton = false;

	[HideInInspector]
	private float reloadButtonTimer = 0f;

	private void Awake()
	{
		if (gameController == null)
		{ 
			gameController = this;
		}
	}

	public void SetMusicState()
	{
		GameStateManager gameStateManager = GameStateManager.GetInstance();

		if (gameStateManager != null)
		{
			// The new value takes effect on AudioManager's next Update, which stops or restarts
			// the music to match it.
			gameStateManager.PlayMusic = !gameStateManager.PlayMusic;
			gameStateManager.UpdateMusicState(gameStateManager.PlayMusic);

			Transform transformMusicCross = buttonMusic.transform.Find("cross");
			if (transformMusicCross)
			{
				UI2DSprite spriteCross = transformMusicCross.GetComponent<UI2DSprite>();
				if (spriteCross)
				{
					// not playing means enable cross
					spriteCross.enabled = !gameStateManager.PlayMusic;
				}
			}
		}
	}

	public void SetAudioState()
	{
		GameStateManager gameStateManager = GameStateManager.GetInstance();
		
		if (gameStateManager != null)
		{
			gameStateManager.PlayAudio = !gameStateManager.PlayAudio;
			gameStateManager.UpdateTunesState(gameStateManager.PlayAudio);

			Transform transformAudioCross = buttonAudio.transform.Find("cross");
			if (transformAudioCross)
			{
				UI2DSprite spriteCross = transformAudioCross.GetComponent<UI2DSprite>();
				if (spriteCross)
				{
					// not playing means enable cross
					spriteCross.enabled = !gameStateManager.PlayAudio;
				}

			}
		}
	}

	public void LoadLevelSelect()
	{
		GameStateManager gameStateManager = GameStateManager.GetInstance();
		
		if (gameStateManager != null)
		{
			// check for double back tap
			if (Time.realtimeSinceStartup - gameStateManager.EscapeTimer < 2)  
			{
				return; //We are back under 2 secs
			}
			
			//Save time for next click
			gameStateManager.EscapeTimer = Time.realtimeSinceStartup;		
		}

		AudioManager audioManager = AudioManager.GetInstance();
		if (audioManager != null)
		{
			// switch back to start music
			audioManager.SwitchToStartMusic();
			audioManager.PlayClickBack();
			audioManager.PlayFlashWallOne();
		}

		SceneManager.LoadScene("Select", LoadSceneMode.Single);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.R))
		{
			Reload();
		}

		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			LoadLevelSelect();
		}

		if (playReloadButton)
		{
			PlayReloadButton();
		}
	}

	public void PlayReloadButton()
	{
		reloadButtonTimer += Time.deltaTime;
		
		// Resetting to zero drops any overshoot past 3 s; tweenFactor 0 rewinds the tween so each
		// pulse starts from the beginning.
		if (reloadButtonTimer > 3)
		{
			reloadButtonTimer = 0;

			TweenScale tweenScale = menuReloadButton.GetComponent<TweenScale>();
			if (tweenScale != null)
			{
				tweenScale.tweenFactor = 0;
				tweenScale.PlayForward();
			}
		}
	}

	public static GameController GetInstance()
	{
		return gameController;
	}

	void Start()
	{
		// update button reflections of music and audio state
		GameStateManager gameStateManager = GameStateManager.GetInstance();

		// Crosses are only switched on here, for disabled settings; enabled settings leave them as
		// the scene has them.
		if (gameStateManager != null)
		{
			if (!gameStateManager.PlayAudio)
			{
				Transform transformAudioCross = buttonAudio.transform.Find("cross");
				if (transformAudioCross)
				{
					UI2DSprite spriteCross = transformAudioCross.GetComponent<UI2DSprite>();
					if (spriteCross)
					{
						// not playing means enable cross
						spriteCross.enabled = true; 
					}			
				}
			}
			
			if (!gameStateManager.PlayMusic)
			{
				Transform transformMusicCross = buttonMusic.transform.Find("cross");
				if (transformMusicCross)
				{
					UI2DSprite spriteCross = transformMusicCross.GetComponent<UI2DSprite>();
					if (spriteCross)
					{
						// not playing means enable cross
						spriteCross.enabled = true;
					}
				}
			}
		}

		gameGridRenderer = GameGridRenderer.GetInstance();
		
		if (gameGridRenderer != null)
		{
			loadLevel ();
		}



		MenuWallManager menuManager = MenuWallManager.GetInstance();
		if (menuManager)
		{
			// An empty EventDelegate replaces any finish callback before the wall transition plays
			// in reverse.
			menuManager.SetOnFinished(new EventDelegate());
			menuManager.PlayReverse();
		}

		// save tweens locally
		foreach (Transform child in menuObject.transform)
		{
			// Iterating a Transform visits only its direct children, so deeper TweenColor
			// components are not collected.
			TweenColor tween = child.GetComponent<TweenColor>();
			
			if (tween != null)
			{
				menuTweens.Add(tween);
			}
		}

		// hide menu at start
		menuObject.SetActive(false);
		isMenuVisible = false;
	}

	public void loadLevel()
	{
		// GameStateManager's selected ids take priority; GameState's world and level are used only
		// when no GameStateManager exists.
		GameState gameState = GameState.GetInstance();
		GameStateManager gameStateManager = GameStateManager.GetInstance();
		
		if (gameStateManager != null)
		{
			gameGridRenderer.SetLevel(gameStateManager.selectedWorldId, gameStateManager.selectedLevelId);
		}
		else
		{
			gameGridRenderer.SetLevel(gameState.world, gameState.level);
		}
	}

	public void NextLevel()
	{
		ReloadGameScene();
	}

	public void Reload()
	{
		// Play Effect
		AudioManager audioManager = AudioManager.GetInstance();
		
		if (audioManager != null)
		{
			audioManager.PlayReload();
		}

		MenuFlashManager menuManager = MenuFlashManager.GetInstance();
		if (menuManager)
		{
			// The reload waits for the flash tween's finish callback, so without a
			// MenuFlashManager only the sound plays.
			menuManager.SetOnFinished(new EventDelegate(ReloadGameScene));
			menuManager.PlayForward();
		}
	}
	
	public void ShowOrHideMenu()
	{
		AudioManager audioManager = AudioManager.GetInstance();
		
		if (audioManager != null)
		{
			audioManager.PlayClick();
		}

		if (!isMenuVisible)
		{			
			HintLabelManager hintManager = HintLabelManager.GetInstance();
			
			if (hintManager != null)
			{
				// set hint text and show
				hintManager.SetRandomText();
				hintManager.Show();
			}
			
			
			if (menuBackgroundTween != null)
			{
				menuBackgroundTween.from = 0f;
				menuBackgroundTween.to = 0.5f;
				menuBackgroundTween.tweenFactor = 0;
				menuBackgroundTween.PlayForward();
			}

			foreach (TweenColor tween in menuTweens)
			{
				// Only alpha changes, keeping each tween's RGB, and every tween fades over 0.33 s
				// from its start.
				Color from = tween.from;
				from.a = 0;
				tween.from = from;

				Color to = tween.to;
				to.a = 1;
				tween.to = to;
				tween.duration = 0.33f;

				tween.tweenFactor = 0;
				tween.PlayForward();
			}

			menuObject.SetActive(true);

			// Clears a DeactivateMenu callback left by an earlier hide, which would otherwise
			// switch the menu off after it is shown. This index assumes Start found at least one
			// TweenColor child.
			menuTweens[0].SetOnFinished(new EventDelegate());

			isMenuVisible = true;
		}
		else
		{
			HintLabelManager hintManager = HintLabelManager.GetInstance();
			
			if (hintManager != null)
			{
				// hide hint text
				hintManager.Hide();
			}

			if (menuBackgroundTween != null)
			{
				menuBackgroundTween.from = 0.5f;
				menuBackgroundTween.to = 0f;
				menuBackgroundTween.tweenFactor = 0;
				menuBackgroundTween.PlayForward();
			}

			foreach (TweenColor tween in menuTweens)
			{
				Color from = tween.from;
				from.a = 1;
				tween.from = from;
				
				Color to = tween.to;
				to.a = 0;
				tween.to = to;
				tween.duration = 0.33f;

				tween.tweenFactor = 0;
				tween.PlayForward();
			}

			// The menu stays active until the first tween's fade-out ends.
			menuTweens[0].SetOnFinished(new EventDelegate(DeactivateMenu));

			isMenuVisible = false;
		}
	}

	private void DeactivateMenu()
	{
		menuObject.SetActive(false);
	}

	/// <summary>
	/// Skips the sounds, the music switch and the two-second throttle of LoadLevelSelect.
	/// </summary>
	public void GoToLevelSelect()
	{
		SceneManager.LoadScene ("Select", LoadSceneMode.Single);
	}

	internal void ReloadGameScene()
	{
		GameStateManager gameStateManager = GameStateManager.GetInstance();
		
		if (gameStateManager != null)
		{
			// Counts every reload routed through here, including NextLevel and Reload's flash
			// callback.
			gameStateManager.reloadCounter ++;
		}

		SceneManager.LoadScene("Game", LoadSceneMode.Single);
	}
}
