// Scene Game: one level of the puzzle, its grid, line animations, menus and win banner.
using Gamelogic.Grids;
using Grid;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A tile layer of the cell prefab: sprite, colour and rotation tweens, and its enabler.</summary>
	static SpriteRenderer TileLayer(string name, Transform parent)
	{
		// Make parents the layer with SetParent(parent, false), so it keeps zero local offset and
		// unit scale under the prefab, and each copy of the prefab carries it along.
		SpriteRenderer layer = Make<SpriteRenderer>(name, parent);
		// Only the end colour is set: white with zero alpha, reached over 0.3 s. Tween<T> leaves
		// the component disabled, so the copied tile does not fade on its own.
		TweenColor colour = Tween<TweenColor>(layer.gameObject, 0.3f);
		colour.to = new Color(1, 1, 1, 0);
		// The rotation tween ends at 180 degrees about z over 0.5 s; its start angle is left as
		// the component gives it.
		TweenRotation turn = Tween<TweenRotation>(layer.gameObject, 0.5f);
		turn.to = new Vector3(0, 0, 180);
		// The enabler is handed the same renderer it sits beside, the link the Inspector would
		// otherwise hold.
		layer.gameObject.AddComponent<SpriteEnabler>().spriteRenderer = layer;
		return layer;
	}

	/// <summary>The cell prefab: tile and background layers and the two line sprites.</summary>
	static TileSprite TilePrefab()
	{
		// Every layer below is parented to this prefab's transform, so Instantiate copies of the
		// TileSprite come with both layers and both line sprites.
		GameObject prefab = Prefab("TileSprite");
		TileSprite tile = prefab.AddComponent<TileSprite>();
		TileLayer("TileRenderer", prefab.transform).sprite = Blank("tile");
		SpriteRenderer background = TileLayer("TileBackgroundRenderer", prefab.transform);
		background.sprite = Blank("tileBackground");
		// The background layer starts at half size in x and y, with z kept at 1; the scale tween
		// added next gets only a 0.66 s duration.
		background.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		Tween<TweenScale>(background.gameObject, 0.66f);
		// One filled UI2DSprite per name; the Filled type is what lets fillAmount draw part of a
		// line, and Player.Show prints "fill" for these while the amount is below 1.
		foreach (string line in new[] { "WalkerRenderer_OnEnter", "WalkerRenderer_OnLeave" })
			Make<UI2DSprite>(line, prefab.transform).type = UIBasicSprite.Type.Filled;
		return tile;
	}

	/// <summary>
	/// ForegroundWallColor reuses the main background colour, and gridColors holds exactly the two
	/// grid colours, in the order one, two.
	/// </summary>
	static ColorSet Colours(int world, Color main, Color grid, Color one, Color two, Color line)
	{
		ColorSet set = new ColorSet();
		set.worldId = world;
		set.mainBackgroundColor = main;
		set.gridBackgroundColor = grid;
		set.ForegroundWallColor = main;
		set.gridColors = new[] { one, two };
		set.linecolor = line;
		return set;
	}

	/// <summary>
	/// worldId runs 1 to 6, the same six worlds the Select scene lays out as pages; each call
	/// passes main, grid, first and second grid colour, then line colour.
	/// </summary>
	static void GameColours()
	{
		ColorManager colours = Make<ColorManager>("ColorManager");
		colours.ColorSets.Add(Colours(1, new Color(0.1f, 0.15f, 0.2f), new Color(0.2f, 0.25f, 0.3f), new Color(0.9f, 0.9f, 0.85f), new Color(0.8f, 0.8f, 0.75f), new Color(0.9f, 0.3f, 0.2f)));
		colours.ColorSets.Add(Colours(2, new Color(0.1f, 0.2f, 0.1f), new Color(0.2f, 0.3f, 0.2f), new Color(0.85f, 0.95f, 0.85f), new Color(0.75f, 0.85f, 0.75f), new Color(0.95f, 0.6f, 0.1f)));
		colours.ColorSets.Add(Colours(3, new Color(0.2f, 0.1f, 0.2f), new Color(0.3f, 0.2f, 0.3f), new Color(0.95f, 0.85f, 0.95f), new Color(0.85f, 0.75f, 0.85f), new Color(0.3f, 0.7f, 0.9f)));
		colours.ColorSets.Add(Colours(4, new Color(0.2f, 0.15f, 0.1f), new Color(0.3f, 0.25f, 0.2f), new Color(0.95f, 0.9f, 0.8f), new Color(0.85f, 0.8f, 0.7f), new Color(0.3f, 0.8f, 0.4f)));
		colours.ColorSets.Add(Colours(5, new Color(0.1f, 0.1f, 0.25f), new Color(0.2f, 0.2f, 0.35f), new Color(0.85f, 0.85f, 1f), new Color(0.75f, 0.75f, 0.9f), new Color(1f, 0.8f, 0.2f)));
		colours.ColorSets.Add(Colours(6, new Color(0.05f, 0.05f, 0.05f), new Color(0.15f, 0.15f, 0.15f), new Color(0.9f, 0.9f, 0.9f), new Color(0.7f, 0.7f, 0.7f), new Color(0.9f, 0.1f, 0.5f)));
	}

	/// <summary>A look for each tile id that has its own, and 99 for an opened lock.</summary>
	static void GameSprites()
	{
		GameGridSpriteManager sprites = Make<GameGridSpriteManager>("GameGridSpriteManager");
		string[] names = {
			"arrow_right", "arrow_down", "arrow_left", "arrow_up", "button",
			"thinwall_up", "thinwall_right", "thinwall_down", "thinwall_left",
			"portal_a", "portal_b", "portal_c", "portal_d" };
		// Ids come from array position plus 3: arrow_right is 3, button is 7, thinwall_up is 8 and
		// portal_d is 15, so reordering the names changes which id each sprite answers to.
		for (int i = 0; i < names.Length; i++)
			sprites.GameGridSprites.Add(new GameGridSprite { id = 3 + i, sprite = Blank(names[i]) });
		// Ids 16 to 21 get no entry; the list resumes at 22.
		sprites.GameGridSprites.Add(new GameGridSprite { id = 22, sprite = Blank("bridge") });
		sprites.GameGridSprites.Add(new GameGridSprite { id = 23, sprite = Blank("doublewall_vertical") });
		sprites.GameGridSprites.Add(new GameGridSprite { id = 24, sprite = Blank("doublewall_horizontal") });
		sprites.GameGridSprites.Add(new GameGridSprite { id = 25, sprite = Blank("lock") });
		// Only the three star entries set a tint colour; every other entry leaves color unset.
		sprites.GameGridSprites.Add(new GameGridSprite { id = 26, sprite = Blank("star_bronze"), color = new Color(0.8f, 0.5f, 0.2f) });
		sprites.GameGridSprites.Add(new GameGridSprite { id = 27, sprite = Blank("star_silver"), color = new Color(0.75f, 0.75f, 0.8f) });
		sprites.GameGridSprites.Add(new GameGridSprite { id = 28, sprite = Blank("star_gold"), color = new Color(1f, 0.8f, 0.1f) });
		// 99 sits apart from the closed lock at 25.
		sprites.GameGridSprites.Add(new GameGridSprite { id = 99, sprite = Blank("lock_open") });
	}

	/// <summary>A line animation template for every enter/leave pair.</summary>
	static void GameLineAnimations()
	{
		// Each template is made a child of the manager and named after its pair, for example
		// GridLineAnimation_North_West.
		GridLineAnimationManager manager = Make<GridLineAnimationManager>("GridLineAnimationManager");
		// Flags.None is one of the five sides, so the nested loops make 5 × 5 = 25 templates,
		// None_None and the same-side pairs included.
		Flags[] sides = { Flags.None, Flags.North, Flags.East, Flags.South, Flags.West };
		foreach (Flags enter in sides)
			foreach (Flags leave in sides)
			{
				GameObject go = Make("GridLineAnimation_" + enter + "_" + leave, manager.transform);
				UI2DSprite sprite = go.AddComponent<UI2DSprite>();
				sprite.type = UIBasicSprite.Type.Filled;
				// Fill is vertical when either side is North or South and horizontal otherwise:
				// North_East is vertical, East_West and None_None are horizontal.
				sprite.fillDirection = enter == Flags.North || enter == Flags.South || leave == Flags.North || leave == Flags.South
					? UIBasicSprite.FillDirection.Vertical : UIBasicSprite.FillDirection.Horizontal;
				// Only the entering side decides inversion: East_West and North_South are
				// inverted, West_East and South_North are not.
				sprite.invert = enter == Flags.East || enter == Flags.North;
				sprite.sprite2D = Blank("line_" + enter + "_" + leave);
				GridLineAnimation animation = go.AddComponent<GridLineAnimation>();
				animation.mEnter = enter;
				animation.mLeave = leave;
				// The scale curve stays flat at 1 over the whole animation, while the alpha curve
				// rises from 0.5 to 1.
				animation.ScaleAnimation = AnimationCurve.Linear(0, 1, 1, 1);
				animation.ScaleAlpha = AnimationCurve.Linear(0, 0.5f, 1, 1);
			}
	}

	/// <summary>The grid object: level data, sprites, logic, renderer and input, drawn under its root.</summary>
	static void GameGrid()
	{
		// GridRoot has no parent and is 1000 by 1400; the renderer below takes its GameObject as
		// the root.
		UIWidget root = Make<UIWidget>("GridRoot");
		root.width = 1000;
		root.height = 1400;
		GameObject sceneBackground = Make("SceneBackground");
		sceneBackground.AddComponent<SpriteRenderer>().sprite = Blank("sceneBackground");
		// A blank sprite is 100 pixels, one world unit, so dividing the screen size by 100
		// stretches it to the screen as read when the scene is built: 1080 by 1920 gives a scale
		// of 10.8 by 19.2.
		sceneBackground.transform.localScale = new Vector3(Screen.width / 100f, Screen.height / 100f, 1);
		GameObject gridBackground = Make("GridBackground");
		gridBackground.AddComponent<SpriteRenderer>().sprite = Blank("gridBackground");
		GameObject gridForeground = Make("GridForeground");
		// The foreground starts fully clear, and its fade, once enabled, goes from clear to black
		// over 0.5 s.
		gridForeground.AddComponent<SpriteRenderer>().color = Color.clear;
		TweenColor fade = Tween<TweenColor>(gridForeground, 0.5f);
		fade.from = Color.clear;
		fade.to = Color.black;

		// All the grid scripts share one object; the three resource components are added ahead of
		// input, logic and renderer.
		GameObject go = Make("Grid");
		go.AddComponent<JsonResources>();
		go.AddComponent<LineResources>();
		go.AddComponent<SpriteResources>();
		go.AddComponent<GridInput>();
		// The logic's curve falls in a straight line from 1 at time 0 to 0.5 at time 1.
		go.AddComponent<GameGridLogic>().mAnimationCurve = AnimationCurve.Linear(0, 1, 1, 0.5f);
		GameGridRenderer renderer = go.AddComponent<GameGridRenderer>();
		renderer.cellPrefab = TilePrefab();
		renderer.root = root.gameObject;
		renderer.gridBackground = gridBackground;
		renderer.gridForeground = gridForeground;
		renderer.sceneBackground = sceneBackground;
		// Game makes the camera before it calls GameGrid, so the camera already exists when this
		// is read.
		renderer.mInputCam = Camera.main;
		renderer.HintCurve = Linear();
		renderer.HintColor = new Color(1f, 0.9f, 0.3f);
	}

	static void MenuWalls(Transform ui)
	{
		MenuWallManager walls = Make<MenuWallManager>("MenuWallManager", ui);
		walls.inCurve = Linear();
		walls.outCurve = Linear();
		// Side 1 is passed for the left wall and -1 for the right, so one closes from above and
		// the other from below.
		walls.leftWall = Wall("LeftWall", walls.transform, 1);
		walls.rightWall = Wall("RightWall", walls.transform, -1);
	}

	/// <summary>A wall that closes from off screen (side 1 above, -1 below) to cover its half.</summary>
	static UI2DSprite Wall(string name, Transform parent, int side)
	{
		UI2DSprite wall = Make<UI2DSprite>(name, parent);
		wall.sprite2D = Blank("wall");
		wall.transform.localPosition = new Vector3(0, 480 * side, 0);
		TweenPosition move = Tween<TweenPosition>(wall.gameObject, 0.5f);
		// From 2000 × side to 480 × side over 0.5 s: side 1 goes from 2000 to 480, side -1 from
		// -2000 to -480.
		move.from = new Vector3(0, 2000 * side, 0);
		move.to = new Vector3(0, 480 * side, 0);
		TweenRotation turn = Tween<TweenRotation>(wall.gameObject, 0.5f);
		// Only the starting tilt of -45 degrees about z is set; the end angle is left to the
		// component.
		turn.from = new Vector3(0, 0, -45);
		return wall;
	}

	static void WinMenu(Transform ui)
	{
		WinMenuManager win = Make<WinMenuManager>("WinMenu", ui);
		win.outAnimationCurve = Linear();
		// This position tween gets a 0.5 s duration and no from or to values.
		Tween<TweenPosition>(win.gameObject, 0.5f);
		win.StarBanner = Make("StarBanner", win.transform).transform;
		// Star1 to Star3 start at zero scale, and their 0.3 s grow tweens wait 0.2, 0.4 and 0.6 s,
		// so they end at 0.5, 0.7 and 0.9 s, one after another.
		for (int i = 1; i <= 3; i++)
		{
			UI2DSprite star = Make<UI2DSprite>("Star" + i, win.StarBanner);
			star.sprite2D = Blank("star");
			star.transform.localScale = Vector3.zero;
			TweenScale grow = Tween<TweenScale>(star.gameObject, 0.3f);
			grow.from = Vector3.zero;
			grow.delay = 0.2f * i;
		}
		win.TextBanner = Make("TextBanner", win.transform).transform;
		foreach (string name in new[] { "Level", "number" })
		{
			// Only the "Level" label has fixed text; "number" starts empty.
			UILabel label = Label(name, win.TextBanner, name == "Level" ? "Level" : "");
			label.fontSize = 40;
			Tween<TweenLabel>(label.gameObject, 0.3f).to = 1.5f;
		}
		// The method group binds to this WinMenuManager instance, and the button sits 800 units
		// below the menu's centre.
		Button("ButtonNext", win.transform, win.HideAndLoadNextLevelIfExist).transform.localPosition = new Vector3(0, -800, 0);
	}

	/// <summary>A menu button that fades in and out with the menu, with its hidden "cross" for off.</summary>
	static UIButton MenuButton(string name, Transform menu, EventDelegate.Callback onClick, bool cross)
	{
		UIButton button = Button(name, menu, onClick);
		Tween<TweenColor>(button.gameObject, 0.33f);
		// With cross set, a disabled UI2DSprite named "cross" is added as a child; the Start
		// scene's Cross helper uses a UISprite instead.
		if (cross)
			Make<UI2DSprite>("cross", button.transform).enabled = false;
		return button;
	}

	static void Game()
	{
		// The camera comes first, since GameGrid reads Camera.main, and the UI root before
		// anything that is parented to ui.
		MainCamera();
		Transform ui = UIRoot();
		GameColours();
		GameSprites();
		GameLineAnimations();
		GameGrid();

		SceneStarManager stars = Make<SceneStarManager>("SceneStarManager", ui);
		stars.bronzeAnimation = MenuStar("StarBronze", stars.transform).GetComponent<UI2DSpriteAnimation>();
		stars.silverAnimation = MenuStar("StarSilver", stars.transform).GetComponent<UI2DSpriteAnimation>();
		stars.goldAnimation = MenuStar("StarGold", stars.transform).GetComponent<UI2DSpriteAnimation>();

		// The hint starts as empty text in white with zero alpha; its 3 s fade ends at the same
		// transparent white, and its grow starts from 0.8 scale.
		UILabel hint = Label("HintLabel", ui, "");
		hint.color = new Color(1, 1, 1, 0);
		hint.gameObject.AddComponent<HintLabelManager>();
		TweenColor hintFade = Tween<TweenColor>(hint.gameObject, 3f);
		hintFade.to = new Color(1, 1, 1, 0);
		TweenScale hintGrow = Tween<TweenScale>(hint.gameObject, 0.3f);
		hintGrow.from = new Vector3(0.8f, 0.8f, 1);

		MenuWalls(ui);
		WinMenu(ui);

		// The controller is made before the buttons below because their clicks are bound to its
		// methods.
		GameController controller = Make<GameController>("GameController", ui);
		UI2DSprite shade = Make<UI2DSprite>("MenuBackground", ui);
		shade.color = new Color(0, 0, 0, 0);
		// The shade is black at zero alpha, and the controller is given its 0.33 s alpha tween.
		controller.menuBackgroundTween = Tween<TweenAlpha>(shade.gameObject, 0.33f);
		// The top bar lies above the grid, so its taps do not reach the tiles.
		Button("ButtonMenu", ui, controller.ShowOrHideMenu).transform.localPosition = new Vector3(-440, 880, 0);
		UIButton reload = Button("ButtonReload", ui, controller.Reload);
		// Reload mirrors the menu button at (440, 880) against (-440, 880).
		reload.transform.localPosition = new Vector3(440, 880, 0);
		TweenScale pulse = Tween<TweenScale>(reload.gameObject, 0.5f);
		pulse.to = new Vector3(1.2f, 1.2f, 1);
		// The keys go 0, 1, 0, so the pulse reaches its 1.2 scale halfway through and returns by
		// the end.
		pulse.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		controller.menuReloadButton = reload.gameObject;
		GameObject menu = Make("Menu", ui);
		controller.menuObject = menu;
		// Back sits at y 200, music stays at the origin and sound at -200, all under the Menu
		// object the controller holds.
		MenuButton("ButtonBack", menu.transform, controller.LoadLevelSelect, false).transform.localPosition = new Vector3(0, 200, 0);
		controller.buttonMusic = MenuButton("ButtonMusic", menu.transform, controller.SetMusicState, true);
		controller.buttonAudio = MenuButton("ButtonSound", menu.transform, controller.SetAudioState, true);
		controller.buttonAudio.transform.localPosition = new Vector3(0, -200, 0);

		// The flash wall is the last child added under ui; the MenuFlashManager it returns is not
		// stored.
		FlashWall(ui);
	}
}
