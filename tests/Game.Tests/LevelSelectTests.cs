/*
 * Covers the level select: tile states and stars read from saved records, world locks and star
 * thresholds, menus that block input, scroll-driven colour blending, and GameStateManager's save
 * rules. Save writes records through Dataset to the per-test data path before Select plays Start
 * and taps Play. The helpers then read the state of the live scene. Look reduces a tile to a short
 * code so a row of tiles can be checked in one assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gamelogic.Grids;
using UnityEngine;
using Xunit;

public class LevelSelectTests : GameTest
{
	/// <summary>Saves records as a first run of the game would have left them.</summary>
	static void Save(params string[] pairs)
	{
		// Each Set writes to the data file. The pairs must be even in number; an odd last key
		// would index past the end.
		Dataset dataset = new Dataset();
		for (int i = 0; i < pairs.Length; i += 2)
			dataset.Set(pairs[i], pairs[i + 1]);
	}

	/// <summary>From the start menu to the level select, then the commands.</summary>
	static string Select(params string[] commands)
	{
		// Set here because the base constructor sets genuine to false, and Play stays disabled
		// when it is false.
		Application.genuine = true;
		return Play("Start", new[] { "tap ButtonPlay", "wait 3" }.Concat(commands).ToArray());
	}

	static LevelSelectTile Tile(int level)
	{
		return Grid.LevelSelectGridRenderer.GetInstance().GetWorldInstance(1).GetLevel(level);
	}

	/// <summary>
	/// What a player sees of a tile: "dim" (locked), "lock" (unlockable), or its label and the
	/// number of gold stars, e.g. "3*2".
	/// </summary>
	static string Look(int level)
	{
		LevelSelectTile tile = Tile(level);
		// The checks run in order: a faded tile is "dim" even if it has a lock sprite, and only
		// unlocked tiles report their label and stars. Gold is matched exactly at 255, 221, 0.
		if (tile.UISpriteRenderer.color.a < 1)
			return "dim";
		if (tile.LockSprite.sprite2D != null)
			return "lock";
		Color gold = new Color32(255, 221, 0, 255);
		int stars = tile.starPositioner.GetComponentsInChildren<UI2DSprite>().Count(s => s.color == gold);
		return tile.GetComponentInChildren<UILabel>().text + "*" + stars;
	}

	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	static float ScrollX()
	{
		return GameObject.Find("ScrollView").transform.localPosition.x;
	}

	static int Count(string output, string line)
	{
		// Carriage returns are trimmed from each line before comparing, so whole lines match on
		// any newline style.
		return output.Split('\n').Count(l => l.TrimEnd('\r') == line);
	}

	[Fact]
	public void WorldOneShowsATilePerLevelWithItsStateAndStars()
	{
		// Level 1 with 3 stars and level 2 with 2 stars give StarLabel 3 + 2 = 5. Level 3 is open
		// with no stars, level 4 is unlockable, and the later levels are dim. Bonus 41 opens
		// because level 3 is won and shows "?", while 42 stays dim.
		Save("sc_1_1", "3", "sc_1_2", "2");

		Select();

		int[] ids = Grid.LevelSelectGridRenderer.GetInstance().GetWorldInstance(1).tiles.Select(t => t.LevelID()).ToArray();
		Assert.Equal(Enumerable.Range(1, 20).Concat(new[] { 41, 42 }), ids);
		Assert.Equal(new[] { "1*3", "2*2", "3*0", "lock", "dim", "dim" }, new[] { 1, 2, 3, 4, 5, 20 }.Select(Look));
		Assert.Equal("?*0", Look(41));
		Assert.Equal("dim", Look(42));
		Assert.Equal("5", Text("StarLabel"));

		// The second play clears the grid after Select loads, and the tiles are expected to be
		// rebuilt. The rebuilt tiles keep the same ids, and no destroyed tile or background
		// renderer stays referenced.
		Play("Start", Cleared());
		WorldInstance world = Grid.LevelSelectGridRenderer.GetInstance().GetWorldInstance(1);
		Assert.Equal(ids, world.tiles.Select(t => t.LevelID()));
		Assert.DoesNotContain(world.tiles, t => t == null);
		Assert.DoesNotContain(LevelSelectColorManager.instance.backgroundRenderers, r => r == null);
		Assert.NotNull(world.transform.Find("Background"));
		Assert.Equal("1*3", Look(1));
	}

	/// <summary>The level select, its grid cleared and rebuilt, then a frame.</summary>
	static IEnumerable<string> Cleared()
	{
		yield return "tap ButtonPlay";
		yield return "wait 3";
		// The enumerator runs this only when the reader pulls the next command, after the 3-second
		// wait has loaded Select.
		Grid.LevelSelectGridRenderer.GetInstance().Clear();
		yield return "wait 0.1";
	}

	[Fact]
	public void TileStatesFollowStoredStatesScoresAndBonusRules()
	{
		// A stored state of 1 opens level 16 and bonus 42. One star on level 10 opens level 11 and
		// makes 12 unlockable.
		Save("ls_1_16", "1", "sc_1_10", "1");

		Select();

		Assert.Equal(new[] { "1*0", "lock", "dim", "10*1", "11*0", "lock", "dim", "16*0", "lock", "dim", "?*0" },
			new[] { 1, 2, 3, 10, 11, 12, 13, 16, 17, 18, 42 }.Select(Look));
		Assert.Equal("dim", Look(41));
		GameStateManager state = GameStateManager.GetInstance();
		// Level state 1 is open, 0 is unlockable ("lock") and -1 is locked ("dim"), matching the
		// looks asserted above.
		Assert.Equal(new[] { 1, 0, -1, 1, 1, 0, -1, 1 },
			new[] { 1, 2, 3, 10, 11, 12, 13, 42 }.Select(level => state.GetlevelState(1, level)));

		state.SetScore(1, 1, 3);
		// UpdateNextTile reads the new score of level 1 and opens level 2 without reloading the
		// scene.
		Tile(1).UpdateNextTile();
		Assert.Equal("2*0", Look(2));
	}

	[Fact]
	public void LockedWorldsShowTheirStarsAndTheLockTellsWhatIsMissing()
	{
		Select("tap Lock 2", "wait 1");

		Assert.Equal(new[] { "40", "85", "140", "210", "290" },
			Enumerable.Range(2, 5).Select(w => GameObject.Find("Lock " + w).GetComponentInChildren<UILabel>().text));
		Assert.Equal("40", WorldUnlockMenuManager.GetInstance().starMenuLabel.text);

		// 3 + 82 = 85 stars unlock worlds 1 to 3. Lock 4 then reports 140 - 85 = 55 missing.
		Save("sc_1_1", "3", "sc_1_2", "82");
		// The tap on (1, 5) while the unlock menu is open is ignored. After the menu closes, the
		// same tap opens level 1, so only that tap and the start menu's Play print "sound: click".
		string output = Select("tap Lock 4", "tap (1, 5)", "tap ButtonCloseUnlock", "wait 1", "tap (1, 5)");

		Assert.Equal(new[] { "Select Level", "Select Level", "Select Level", "World Locked", "World Locked", "World Locked" },
			Enumerable.Range(1, 6).Select(w => GameObject.Find("World " + w).transform.Find("WorldLabel").GetComponent<UILabel>().text));
		Assert.Equal("55", WorldUnlockMenuManager.GetInstance().starMenuLabel.text);
		Assert.Equal(2, Count(output, "sound: click"));
		Assert.Equal("world 1, level 1", GameObject.Find("LevelSelectedMenu").GetComponentInChildren<UILabel>().text);
	}

	[Fact]
	public void LevelMenuBlocksInputUntilClosedAndPlayLoadsTheGame()
	{
		string output = Select("tap (3, 5)", "tap (1, 5)", "tap (2, 5)", "swipe left");

		// The start menu's play button, the locked level 3 and level 1; not level 2.
		Assert.Equal(3, Count(output, "sound: click"));
		Assert.Equal("world 1, level 1", GameObject.Find("LevelSelectedMenu").GetComponentInChildren<UILabel>().text);
		// Level 2's tap and the swipe are both ignored while the level menu is open, so the view
		// stays at 0.
		Assert.Equal(0, ScrollX());

		output = Select("tap (1, 5)", "tap ButtonCloseLevel", "wait 1", "swipe left", "tap (1, 5)", "tap ButtonPlayLevel", "wait 1");

		Assert.Equal(1, GameStateManager.GetInstance().selectedLevelId);
		// Closing plays clickBack. After that come the tile's click, the Play button's click, the
		// game music and then the Game scene.
		Assert.Contains("sound: clickBack\nsound: click\nsound: click\nmusic: gameMusic\nscene: Game", output.Replace("\r", ""));
	}

	[Fact]
	public void ShopOpensAndClosesTheBuyKeysMenu()
	{
		Select("tap ButtonShop", "wait 1");
		Assert.NotNull(GameObject.Find("BuyKeysMenu"));

		Select("tap ButtonShop", "wait 1", "tap ButtonCloseShop", "wait 1", "swipe left");
		Assert.Null(GameObject.Find("BuyKeysMenu"));
		// Once the shop is closed, a swipe moves the view again, to -360.
		Assert.Equal(-360, ScrollX());
	}

	[Fact]
	public void BackButtonAndEscapeReturnToStartOnce()
	{
		string output = Select("tap ButtonBack", "wait 1");
		Assert.Contains("sound: clickBack\nscene: Start", output.Replace("\r", ""));

		// The second Escape is ignored, so there is one clickBack. Two Start lines are printed:
		// the first load and the return.
		output = Select("key Escape", "key Escape", "wait 1");
		Assert.Equal(1, Count(output, "sound: clickBack"));
		Assert.Equal(2, Count(output, "scene: Start"));
	}

	[Fact]
	public void KeyButtonWaitsADayAfterAnAdAndKeyLabelShowsKeys()
	{
		// An ad watched 1.5 hours ago leaves 22.5 hours of the day, shown as 22, and the button
		// stays disabled.
		Save("watched_ad", DateTime.Now.AddHours(-1.5).ToString(), "ky", "7");
		Select();
		UIButton key = GameObject.Find("ButtonKey").GetComponent<UIButton>();
		Assert.False(key.isEnabled);
		Assert.Equal("try again in 22 hours", key.GetComponentInChildren<UILabel>().text);
		Assert.Equal("7", Text("KeyLabel"));

		// After 25 hours the button is enabled again with an empty label.
		Save("watched_ad", DateTime.Now.AddHours(-25).ToString());
		Select();
		key = GameObject.Find("ButtonKey").GetComponent<UIButton>();
		Assert.True(key.isEnabled);
		Assert.Equal("", key.GetComponentInChildren<UILabel>().text);
	}

	[Fact]
	public void SwipeMovesTheViewAndBlendsTheSceneColours()
	{
		Select("swipe left");

		Assert.Equal(-360, ScrollX());
		// A third of the way from the stop at 0 to the one at -1500 is 0.24 of the blend.
		Color back = new Color((144 + 111 * 0.24f) / 255, (220 - 70 * 0.24f) / 255, (251 - 101 * 0.24f) / 255, 1);
		// Each channel moves in a straight line between the two stop colours. For example, the
		// background's red is (144 + 111 × 0.24) / 255 ≈ 170.6 / 255.
		Color button = new Color((255 - 148 * 0.24f) / 255, (101 + 154 * 0.24f) / 255, (135 - 3 * 0.24f) / 255, 1);
		AssertColor(back, GameObject.Find("Background").GetComponent<SpriteRenderer>().color);
		AssertColor(back, GameObject.Find("(0, 0)").GetComponentInChildren<SpriteRenderer>().color);
		AssertColor(back, GameObject.Find("ScrollBar").GetComponent<UISprite>().color);
		AssertColor(button, GameObject.Find("ButtonBack").GetComponent<UISprite>().color);
		AssertColor(button, GameObject.Find("ButtonShop").GetComponent<UISprite>().color);
	}

	static void AssertColor(Color expected, Color actual)
	{
		// Adds the absolute differences of the three colour channels and ignores alpha. 0.01
		// allows for rounding in the blend.
		Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) < 0.01f, actual.ToString());
	}

	[Fact]
	public void WorldsUnlockByStarsOrByAWorldKey()
	{
		Select();
		WorldManager worlds = WorldManager.GetInstance();

		// Thirty-nine stars are not enough for world 2 and 40 are. World 7 stays locked even at
		// 1000 stars.
		worlds.StarCount = 39;
		Assert.True(worlds.IsWorldUnlocked(1));
		Assert.False(worlds.IsWorldUnlocked(2));
		worlds.StarCount = 40;
		Assert.True(worlds.IsWorldUnlocked(2));
		Assert.False(worlds.IsWorldUnlocked(3));
		worlds.StarCount = 1000;
		Assert.False(worlds.IsWorldUnlocked(7));

		worlds.StarCount = 0;
		// A stored unlock_world_5 record opens world 5 even with the text "False" and no stars,
		// while world 4 stays locked.
		GameStateManager.GetInstance().SetValue("unlock_world_5", "False");
		Assert.True(worlds.IsWorldUnlocked(5));
		Assert.False(worlds.IsWorldUnlocked(4));
	}

	[Fact]
	public void SaveRulesForScoresKeysAndLevelStates()
	{
		Play("Start");
		GameStateManager state = GameStateManager.GetInstance();

		// A lower score does not replace a higher one. The total is 3 for world 1 level 2 plus 1
		// for world 2 level 41, which is 4.
		state.SetScoreIfImproved(1, 2, 2);
		state.SetScoreIfImproved(1, 2, 1);
		Assert.Equal(2, state.GetScore(1, 2));
		state.SetScoreIfImproved(1, 2, 3);
		state.SetScoreIfImproved(2, 41, 1);
		Assert.Equal(4, state.GetTotalScore());

		Assert.Equal(0, state.Getkeys());
		state.IncrementKeys(3);
		state.DecrementKeys(5);
		// The key count can go negative: 0 + 3 - 5 = -2.
		Assert.Equal(-2, state.Getkeys());
		Assert.False(state.GotFreeKeyAlready(1, 4));
		// Claiming the free key for level 4 also adds a key, taking -2 to -1. Level 5 has no free
		// key of its own.
		state.SetFreeKey(1, 4);
		Assert.True(state.GotFreeKeyAlready(1, 4));
		Assert.False(state.GotFreeKeyAlready(1, 5));
		Assert.Equal(-1, state.Getkeys());

		// A level with no stored state reads as -1, which is locked.
		Assert.Equal(-1, state.GetlevelState(1, 7));
		state.SetLevelState(1, 7, 0);
		Assert.Equal(0, state.GetlevelState(1, 7));

		// A fresh Dataset reads the file, so each setter above must already have written its
		// record.
		Dataset saved = new Dataset();
		Assert.Equal("3", saved.Get("sc_1_2"));
		Assert.Equal("-1", saved.Get("ky"));
		Assert.Equal("0", saved.Get("ls_1_7"));
	}
}
