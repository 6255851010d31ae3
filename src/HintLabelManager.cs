/*
 * Singleton controller for a hint UILabel: it sets or randomizes the text, fades it in with the
 * attached TweenColor and TweenScale, or shows or hides it at once by colour.
 */
using UnityEngine;

public class HintLabelManager : MonoBehaviour 
{
	public static HintLabelManager instance = null;
	
	public HintLabelManager()
	{
	}
	
	void Awake()
	{
		if (instance == null) 
		{
			instance = this;
		}
	}
	
	public static HintLabelManager GetInstance()
	{
		return instance;
	}
	
	public void Play()
	{
		GameStateManager m = GameStateManager.GetInstance ();
		// Hints are suppressed only when a GameStateManager exists and has ShowHints off; without
		// one, Play goes on.
		if(m != null)
		{
			if(!m.ShowHints)
			{
				return;
			}
		}
		TweenColor c = GetComponent<TweenColor> ();
		if (c != null) 
		{
			c.enabled = true;	
			// Rewinding tweenFactor to 0 restarts each tween from its beginning instead of
			// resuming it.
			c.tweenFactor = 0.0f;
			c.PlayForward ();
		}
		
		TweenScale s = GetComponent<TweenScale> ();
		if (s != null) 
		{
			s.enabled = true;	
			s.tweenFactor = 0.0f;
			s.PlayForward ();
		}
	}
	
	public void StopTweens()
	{
		TweenColor c = GetComponent<TweenColor> ();
		if (c != null) 
		{
			c.enabled = false;	
		}
		
		TweenScale s = GetComponent<TweenScale> ();
		if (s != null) 
		{
			s.enabled = false;	
		}
	}
	
	
	public void SetText(string text)
	{
		UILabel l = GetComponent<UILabel> ();
		if (l) 
		{
			l.text = text;	
		}
	}
	
	public void Show()
	{
		// Tweens are stopped first so they cannot overwrite the forced opaque white colour.
		StopTweens ();
		UILabel l = GetComponent<UILabel> ();
		if (l) 
		{
			l.color = Color.white;
		}
	}
	
	public void SetRandomText()
	{
		string[] choices = {
			"You can disable in game hints in the start menu.",
			"You can disable ads through the start menu.",
			"You can start on any tile which doesn't hold any special functionality.",
			"The hardest thing is to find the start positon. Take your time when searching for it.",
			"You can only obtain 3 stars in a level if you collect them in the correct order.",
			"Each world comes with more then 20 levels and introduces a new mechanic"
		};
		// Random.Range with int arguments excludes the maximum, so idx runs from 0 to
		// choices.Length - 1.
		int idx = Random.Range (0, choices.Length);
		string text = "Did you know?\n"+choices[idx];
		SetText (text);
	}
	
	public void Hide()
	{
		UILabel l = GetComponent<UILabel> ();
		if (l) 
		{
			l.color = new Color(1, 1, 1, 0);
		}
	}
}
