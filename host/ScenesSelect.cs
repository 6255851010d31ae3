// Scene Select: the six world pages in a scroll view, world 1's level grid and the pop-ups.
using Gamelogic.Grids;
using Grid;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>A button drawn by a UISprite, which LevelSelectColorManager can tint.</summary>
	static UISprite SpriteButton(string name, Transform parent, EventDelegate.Callback onClick)
	{
		// Unlike Button, this draws with a UISprite that gets no sprite, and it adds onClick even
		// when it is null.
		UISprite sprite = Make<UISprite>(name, parent);
		sprite.gameObject.AddComponent<BoxCollider>();
		sprite.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(onClick));
		return sprite;
	}

	/// <summary>
	/// A pop-up, inactive at first, that scales in, with its own flash wall behind it and a close
	/// button.
	/// </summary>
	static GameObject PopUp(string name, Transform ui, out TweenAlpha flash, out TweenScale scale)
	{
		// The flash object is made first and sits beside the menu under ui, named after it with
		// "Flash"; it starts clear.
		GameObject wall = Make(name + "Flash", ui);
		wall.AddComponent<UI2DSprite>().color = Color.clear;
		flash = Tween<TweenAlpha>(wall, 0.33f);
		GameObject menu = Make(name, ui);
		menu.AddComponent<UI2DSprite>().sprite2D = Blank(name);
		scale = Tween<TweenScale>(menu, 0.33f);
		// An inactive pop-up and its subtree are skipped by Player.Show, which stops at any object
		// whose activeSelf is false.
		menu.SetActive(false);
		return menu;
	}

	static LevelSelectTile LevelTilePrefab()
	{
		GameObject prefab = Prefab("LevelSelectTile");
		LevelSelectTile tile = prefab.AddComponent<LevelSelectTile>();
		Make<SpriteRenderer>("TileRenderer", prefab.transform).sprite = Blank("tile");
		Make<UI2DSprite>("UISpriteRenderer", prefab.transform).sprite2D = Blank("levelTile");
		Make<UI2DSprite>("LockSprite", prefab.transform);
		Label("Label", prefab.transform, "");
		GameObject stars = Make("starPositioner", prefab.transform);
		LevelStarManager starManager = stars.AddComponent<LevelStarManager>();
		UI2DSprite[] star = new UI2DSprite[3];
		for (int i = 0; i < 3; i++)
		{
			star[i] = Make<UI2DSprite>("Star" + (i + 1), stars.transform);
			star[i].sprite2D = Blank("star");
			// Each of the three stars gets the same dark tint, Color32 (102, 100, 85).
			star[i].color = new Color32(102, 100, 85, 255);
		}
		starManager.star1 = star[0];
		starManager.star2 = star[1];
		starManager.star3 = star[2];
		// The collider and UIButton let a tap reach the tile, but no onClick is wired here.
		prefab.AddComponent<BoxCollider>();
		prefab.AddComponent<UIButton>();
		tile.starPositioner = stars;
		// lockSprite holds a Sprite, not an object in the prefab; LockSprite above is added with
		// no sprite set.
		tile.lockSprite = Blank("lock");
		return tile;
	}

	static void Select()
	{
		MainCamera();
		Transform ui = UIRoot();

		GameObject background = Make("Background", ui);
		background.AddComponent<SpriteRenderer>().sprite = Blank("background");

		LevelSelectManager levelSelect = Make<LevelSelectManager>("LevelSelectManager", ui);
		levelSelect.starLabel = Label("StarLabel", ui, "0");
		GameObject sceneWall = Make("SceneWall", ui);
		// Unlike the other tweens from Tween<T>, this one is switched back on, so the white wall
		// turns clear as the scene opens; the level and unlock pop-ups and the shop get the same
		// instance.
		sceneWall.AddComponent<UI2DSprite>().color = Color.white;
		TweenColor sceneTween = Tween<TweenColor>(sceneWall, 0.5f);
		sceneTween.from = Color.white;
		sceneTween.to = Color.clear;
		sceneTween.enabled = true;
		levelSelect.sceneTween = sceneTween;
		// A null callback makes Button skip onClick, so the key button only counts as tappable.
		levelSelect.keyButton = Button("ButtonKey", ui, null);
		Label("Label", levelSelect.keyButton.transform, "");

		Make<WorldManager>("WorldManager", ui);

		LevelSelectColorManager colors = Make<LevelSelectColorManager>("LevelSelectColorManager", ui);
		colors.animationCurve = Linear();
		// Only world 1 gets a ColorSet in this scene.
		colors.ColorSets.Add(new ColorSet
		{
			worldId = 1,
			mainBackgroundColor = new Color32(144, 220, 251, 255),
			gridBackgroundColor = new Color32(255, 255, 255, 255),
			ForegroundWallColor = new Color32(255, 101, 135, 255),
			linecolor = new Color32(255, 101, 135, 255)
		});
		colors.backgroundRenderers.Add(background.GetComponent<SpriteRenderer>());

		// The scroll view: its BoxCollider takes the swipes; its UIGrid lays the world pages
		// 1500 apart.
		UIScrollView scrollView = Make<UIScrollView>("ScrollView", ui);
		scrollView.gameObject.AddComponent<BoxCollider>();
		UIPanel panel = scrollView.gameObject.AddComponent<UIPanel>();
		UIGrid pages = Make<UIGrid>("Grid", scrollView.transform);
		// Pages are 1500 apart but each page widget is only 1000 wide, which leaves a 500-unit gap
		// between them.
		pages.cellWidth = 1500;
		GameObject[] roots = new GameObject[6];
		for (int world = 1; world <= 6; world++)
		{
			GameObject page = Make("World " + world, pages.transform);
			WorldInstance instance = page.AddComponent<WorldInstance>();
			instance.worldId = world;
			// Each lock button calls ShowUnlockPopup on the WorldInstance of its own page.
			UIButton lockButton = Button("Lock " + world, page.transform, instance.ShowUnlockPopup);
			instance.goLock = lockButton.gameObject;
			instance.labelLock = Label("LockLabel", lockButton.transform, "");
			instance.labelWorld = Label("WorldLabel", page.transform, "");
			page.AddComponent<UIWidget>().width = 1000;
			Make<SpriteRenderer>("Background", page.transform).sprite = Blank("gridBackground");
			// Slot world - 1 holds each page: world 1 goes in slot 0 and world 6 in slot 5, the
			// order the renderer receives.
			roots[world - 1] = page;
		}
		UICenterOnChild center = pages.gameObject.AddComponent<UICenterOnChild>();

		UISprite scrollbar = Make<UISprite>("ScrollBar", ui);
		UIScrollBar bar = scrollbar.gameObject.AddComponent<UIScrollBar>();
		// The scrollbar's collider is kept so the level pop-up can be handed it below.
		BoxCollider barCollider = scrollbar.gameObject.AddComponent<BoxCollider>();

		ScrollManager scroll = Make<ScrollManager>("ScrollManager", ui);
		scroll.uigrid = pages;
		scroll.uiscrollbar = bar;
		scroll.uipanel = panel;
		scroll.scrollView = scrollView;
		scroll.centeronchild = center;

		// The level grid: its resources start before the renderer reads them.
		GameObject grid = Make("LevelGrid", ui);
		grid.AddComponent<JsonResources>();
		grid.AddComponent<SpriteResources>();
		LevelSelectGridRenderer renderer = grid.AddComponent<LevelSelectGridRenderer>();
		renderer.cellPrefab = LevelTilePrefab();
		renderer.sceneBackground = background;
		renderer.roots = roots;

		LevelSelectedMenuManager levelMenu = Make<LevelSelectedMenuManager>("LevelSelectedMenuManager", ui);
		// The out parameters write the flash and scale tweens straight into the manager's fields.
		levelMenu.SelectedLevelMenuObj = PopUp("LevelSelectedMenu", ui, out levelMenu.flashTween, out levelMenu.menuTween);
		levelMenu.worldLevelLabel = Label("Label", levelMenu.SelectedLevelMenuObj.transform, "");
		Button("ButtonPlayLevel", levelMenu.SelectedLevelMenuObj.transform, levelMenu.PlayLevel);
		Button("ButtonCloseLevel", levelMenu.SelectedLevelMenuObj.transform, levelMenu.CloseMenu);
		levelMenu.sceneTween = sceneTween;
		levelMenu.menuTweenIn = Linear();
		levelMenu.menuTweenOut = Linear();
		// The scroll view's collider is fetched back here because the reference from when it was
		// added was not kept.
		levelMenu.ScreenViewBoxCollider = scrollView.GetComponent<BoxCollider>();
		levelMenu.ScrollbarBoxCollider = barCollider;

		WorldUnlockMenuManager unlockMenu = Make<WorldUnlockMenuManager>("WorldUnlockMenuManager", ui);
		unlockMenu.goMenu = PopUp("WorldUnlockMenu", ui, out unlockMenu.flashTween, out unlockMenu.menuTween);
		unlockMenu.starMenuLabel = Label("StarLabel", unlockMenu.goMenu.transform, "");
		Button("ButtonCloseUnlock", unlockMenu.goMenu.transform, unlockMenu.CloseMenu);
		unlockMenu.sceneTween = sceneTween;
		unlockMenu.menuTweenIn = Linear();
		unlockMenu.menuTweenOut = Linear();

		BuyKeysMenuManager keysMenu = Make<BuyKeysMenuManager>("BuyKeysMenuManager", ui);
		keysMenu.goMenu = PopUp("BuyKeysMenu", ui, out keysMenu.flashTween, out keysMenu.menuTween);
		Button("ButtonCloseShop", keysMenu.goMenu.transform, keysMenu.CloseMenu);
		keysMenu.sceneTween = sceneTween;
		keysMenu.menuTweenIn = Linear();
		keysMenu.menuTweenOut = Linear();

		Make<UILabel>("KeyLabel", ui).gameObject.AddComponent<KeyLabel>();

		// These come last because the back and shop buttons bind to levelSelect and keysMenu,
		// which must exist first.
		colors.scrollbar = scrollbar;
		colors.backbutton = SpriteButton("ButtonBack", ui, levelSelect.GoToPreviousSceneTween);
		colors.shopbutton = SpriteButton("ButtonShop", ui, keysMenu.ShowMenu);
		colors.scrollview = scrollView;
	}
}
