/*
 * Drives the level-select scene. Start shows the total score on the star label and sets the ad key
 * button from the stored "watched_ad" time. Escape, at most once per 2 seconds, plays the back
 * sound and runs the scene fade in reverse, and the Start scene loads when that fade finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;


class LevelSelectManager : MonoBehaviour
{
	public static LevelSelectManager instance = null;
	

	// For the begining portion of the game, will be something that doesnt change much.
	public UILabel starLabel;
	public TweenColor sceneTween;

	public UIButton keyButton;
	
	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}
	
	public static LevelSelectManager GetInstance()
	{
		return instance;
	}

	private void Start()
	{
		if(starLabel != null)
		{
			GameStateManager manager = GameStateManager.GetInstance();
			if(manager != null)
			{
				starLabel.text = manager.GetTotalScore().ToString();
			}
		}

		CheckKeyButtonState();

	}
	
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GameStateManager manager = GameStateManager.GetInstance();
			// The timestamp lives on GameStateManager, so a press within 2 seconds of the previous
			// one is ignored even across scenes.
			if(manager != null && Time.realtimeSinceStartup - manager.EscapeTimer < 2f)
			{
				return;
			}
			if(manager != null)
			{
				manager.EscapeTimer = Time.realtimeSinceStartup;
			}
			GoToPreviousSceneTween();
		}
	}


	public void GoToPreviousSceneTween()
	{
		AudioManager audioManager = AudioManager.GetInstance();
		if(audioManager != null)
		{
			audioManager.PlayClickBack();
		}
		// Swapping from and to and resetting the factor plays the entry fade backwards from its
		// start before the scene change.
		sceneTween.AddOnFinished(GoToPreviousScene);
		// Flip the from and to.
		Color c = sceneTween.from;
		sceneTween.from = sceneTween.to;
		sceneTween.to = c;
		
		sceneTween.delay = 0.0f;
		sceneTween.tweenFactor = 0.0f;
		sceneTween.PlayForward();
	}
	
	public void GoToPreviousScene()
	{
		SceneManager.LoadScene("Start");
	}
	
	public void CheckKeyButtonState()
	{
		// Need to check the local cached dictionary data.
		GameStateManager manager = GameStateManager.GetInstance();
		if(manager != null)
		{
			// we are trying to retrieve the soonest the user can watch another ad.
			string date = manager.GetValue("watched_ad");
			// With no stored time, the button keeps whatever state the scene gave it.
			if(date != "empty" && !string.IsNullOrEmpty(date))
			{
				System.DateTime savedDate = System.DateTime.Parse(date);
				
				// Hours left until 24 have passed, truncated: saved 9.5 hours ago gives 14.5,
				// shown as 14; saved 30 hours ago gives -6 and enables the button.
				int timediff = (int)(24 - (System.DateTime.Now - savedDate).TotalHours);
				
				if(timediff > 0)
				{
					// Cant watch another ad yet. Update main button.
					DisableKeyButton(timediff);
				}
				else
				{
					EnableKeyButton();
				}
			}
		}
	}
	
	public void EnableKeyButton()
	{
		if(keyButton != null)
		{
			keyButton.isEnabled = true;
			UILabel label = keyButton.GetComponentInChildren<UILabel>();
			if(label)
			{
				label.text = string.Empty;
			}
		}
	}
	
	public void DisableKeyButton(int hours)
	{
		if(keyButton != null)
		{
			keyButton.isEnabled = false;
			UILabel label = keyButton.GetComponentInChildren<UILabel>();
			if(label)
			{
				label.text = "try again in " + hours.ToString() + " hours";
			}
		}
	}
	
}
