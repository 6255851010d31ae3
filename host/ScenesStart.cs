// Scene Start: the persistent managers and the start menu.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each call builds a new straight curve from (0, 0) to (1, 1), so no two fields share a curve
	/// object.
	/// </summary>
	static AnimationCurve Linear()
	{
		return AnimationCurve.Linear(0, 0, 1, 1);
	}

	static T Tween<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		tween.duration = duration;
		// The tween is left disabled so it does not play when the scene loads; a caller that wants
		// it running, such as the Select scene's SceneWall, enables it again.
		tween.enabled = false;
		return tween;
	}

	/// <summary>A button that a tap reaches: BoxCollider and UIButton, with its click wired.</summary>
	static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick)
	{
		GameObject go = Make(name, parent);
		// Each button shows a blank sprite named after the button itself.
		go.AddComponent<UI2DSprite>().sprite2D = Blank(name);
		go.AddComponent<BoxCollider>();
		UIButton button = go.AddComponent<UIButton>();
		// A null callback leaves onClick empty instead of adding a delegate.
		if (onClick != null)
			button.onClick.Add(new EventDelegate(onClick));
		return button;
	}

	static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Make<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>The object that lives across scenes: game state, settings and audio.</summary>
	static void Managers()
	{
		GameObject go = Make("GameManager");
		go.AddComponent<GameStateManager>();
		go.AddComponent<GameState>();
		AudioManager audio = go.AddComponent<AudioManager>();
		// Ten AudioSource children are made by name, but none is assigned to the manager here;
		// only the clip fields below are.
		foreach (string source in new[] { "Click", "ClickBack", "Reload", "flashOne", "swipe", "startSwipe", "star", "Win", "music", "cantStartThere" })
			Make<AudioSource>(source, go.transform);
		audio.audioClick = Clip("click");
		audio.audioClickBack = Clip("clickBack");
		audio.audioReload = Clip("reload");
		audio.audioStar1 = Clip("star1");
		audio.audioStar2 = Clip("star2");
		audio.audioStar3 = Clip("star3");
		audio.audioFlash1 = Clip("flash1");
		audio.audioFlash2 = Clip("flash2");
		audio.audioStartSwipe = Clip("startSwipe");
		audio.audioShortSwipe = Clip("shortSwipe");
		audio.audioMediumSwipe = Clip("mediumSwipe");
		// Clips are 0.5 s unless given: cantStartThere lasts 1 s, win 2 s, and both music clips
		// 120 s.
		audio.audioCantStartThere = Clip("cantStartThere", 1f);
		audio.audioWinLevel = Clip("win", 2f);
		audio.audioGameMusic = Clip("gameMusic", 120f);
		audio.audioStartMusic = Clip("startMusic", 120f);
	}

	static Transform UIRoot()
	{
		return Make<UIRoot>("UI Root").transform;
	}

	/// <summary>The full-screen flash wall with its text line; it fades in and covers scene loads.</summary>
	static MenuFlashManager FlashWall(Transform ui)
	{
		GameObject wall = Make("FlashWall", ui);
		wall.AddComponent<UI2DSprite>().color = Color.clear;
		TweenColor fade = Tween<TweenColor>(wall, 0.5f);
		fade.from = Color.clear;
		fade.to = Color.white;
		Label("Label", wall.transform, "");
		return wall.AddComponent<MenuFlashManager>();
	}

	static Transform Cross(UIButton button)
	{
		UISprite cross = Make<UISprite>("cross", button.transform);
		cross.enabled = false;
		// The cross is a disabled UISprite; Start does not use the transform this returns.
		return cross.transform;
	}

	static void Start()
	{
		MainCamera();
		// The managers come right after the camera and before the UI root, and they are not
		// parented to it.
		Managers();
		Transform ui = UIRoot();
		StartMenuManager menu = Make<StartMenuManager>("StartMenuManager", ui);
		Make<MainMenuManager>("MainMenuManager", ui);
		Make<CognitoManager>("CognitoManager", ui);
		Make<AdsManager>("AdsManager", ui);

		UISprite line = Make<UISprite>("Line", ui);
		line.type = UIBasicSprite.Type.Filled;
		// TweenLine is added directly, not through Tween<T>, so it keeps its default duration and
		// its enabled state.
		TweenLine tweenLine = line.gameObject.AddComponent<TweenLine>();
		tweenLine.from = 0;
		tweenLine.to = 1;
		UILabel title = Label("Title", ui, "Tap Play");
		// The title's alpha runs from 0.5 to 1 over 1 s after a 1 s delay, and a TweenRepeater
		// sits beside it.
		TweenAlpha pulse = Tween<TweenAlpha>(title.gameObject, 1f);
		pulse.from = 0.5f;
		pulse.to = 1f;
		pulse.delay = 1f;
		title.gameObject.AddComponent<TweenRepeater>();

		menu.CurveIn = Linear();
		menu.CurveOut = Linear();
		menu.ButtonPlay = Button("ButtonPlay", ui, menu.PlayButton);
		menu.buttonOptions = Button("ButtonOptions", ui, menu.ShowOptions);
		menu.buttonFacebookLogIn = Button("ButtonFacebookLogIn", ui, menu.ConnectToFacebook);
		// The store button is stored in the field named ButtonNoAds.
		menu.ButtonNoAds = Button("ButtonStore", ui, menu.ShowStore);
		Button("ButtonTutorial", ui, menu.StartTutorial);

		GameObject blackWall = Make("BlackWall", ui);
		blackWall.AddComponent<UI2DSprite>().color = Color.clear;
		Tween<TweenColor>(blackWall, 0.5f);
		menu.BlackWall = blackWall.transform;

		GameObject options = Make("OptionsMenu", ui);
		// The options and store menus start at zero scale, each with its own 0.66 s scale tween.
		options.transform.localScale = Vector3.zero;
		Tween<TweenScale>(options, 0.66f);
		menu.OptionsMenu = options;
		Button("ButtonCloseOptions", options.transform, menu.HideOptions);
		menu.buttonShowHints = Button("ButtonHints", options.transform, menu.ChangeStateButtonShowHints);
		Label("Label", menu.buttonShowHints.transform, "Hints");
		menu.buttonMusic = Button("ButtonMusic", options.transform, menu.SetMusicState);
		Cross(menu.buttonMusic);
		menu.buttonAudio = Button("ButtonSound", options.transform, menu.SetAudioState);
		Cross(menu.buttonAudio);
		Button("ButtonPrivacy", options.transform, menu.ShowPrivacyPolicy);
		menu.buttonFacebookLogOut = Button("ButtonFacebookLogOut", options.transform, menu.FacebookLogout);

		GameObject store = Make("StoreMenu", ui);
		store.transform.localScale = Vector3.zero;
		Tween<TweenScale>(store, 0.66f);
		menu.StoreMenu = store;
		Button("ButtonCloseStore", store.transform, menu.HideStore);

		// The flash wall is the last child added under ui, as in the Game scene.
		FlashWall(ui);
	}
}
