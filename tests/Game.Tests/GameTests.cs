/*
 * Plays the puzzle scene the way a player reaches it, starting at Start, and reads level, world
 * and solution files from the test output folder to find tiles and replay wins. PlayLevel saves a
 * one-star score for the level that opens the target, then taps through Select to that level's
 * Play button. PointOf turns a map file's flat, top-row-first data index into the bordered "(x,
 * y)" point that both the tap commands and the tile GameObject names use. The tile-rule tests load
 * level 1, swap in a small grid through Grid, and step the line with Move instead of input.
 * Assertions check the printed "sound:", "scene:" and "music:" lines and the scene objects still
 * live after Play returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Gamelogic.Grids;
using Grid;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The puzzle scene, reached as a player does: Start, Play, a level tile, its Play button.</summary>
public class GameTests : GameTest
{
	/// <summary>
	/// Level and world maps are read from the copy under the test assembly's base directory;
	/// Solutions.txt is read from that directory as well.
	/// </summary>
	static readonly string Resources = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "src", "Resources");

	/// <summary>
	/// The base constructor runs first and sets genuine to false; setting it back to true keeps the
	/// start menu's Play button enabled for these tests.
	/// </summary>
	public GameTests()
	{
		Application.genuine = true;
	}

	/// <summary>The bordered grid point "(x, y)" of the first cell holding id in a map file, or null.</summary>
	static string PointOf(string file, int id)
	{
		// Level files keep the cells in layer 0 as a flat array, row by row, starting from the top
		// row.
		JsonData json = JsonMapper.ToObject(File.ReadAllText(file));
		int width = (int)json["width"], height = (int)json["height"];
		JsonData data = json["layers"][0]["data"];
		// Cell i sits in column i % width and in row i / width counted from the top. The column
		// gets 1 added for the border, and the row is flipped so the top row gets y = height.
		// Example: width 3, height 2 and i = 4 give x = 4 % 3 + 1 = 2 and y = 2 - 4 / 3 = 1, so
		// "(2, 1)"; i = 0 gives "(1, 2)".
		for (int i = 0; i < data.Count; i++)
			if ((int)data[i] == id)
				return "(" + (i % width + 1) + ", " + (height - i / width) + ")";
		// A null result tells LevelWith to try the next level.
		return null;
	}

	static string LevelFile(int level)
	{
		return Path.Combine(Resources, "Levels", "level_1_" + level + ".json");
	}

	/// <summary>The first shipped level with a tile of this id, and where that tile is.</summary>
	static int LevelWith(int id, out string point)
	{
		// Levels 1 to 20 are searched first and then the bonus levels 41 and 42, and the first
		// match wins. The out value is reassigned on each try.
		foreach (int level in Enumerable.Range(1, 20).Concat(new[] { 41, 42 }))
			if ((point = PointOf(LevelFile(level), id)) != null)
				return level;
		// Throwing here fails the test with a clear message instead of tapping a null point.
		throw new InvalidOperationException("no shipped level holds tile " + id);
	}

	/// <summary>
	/// Plays a level of world 1 from the start menu: the level before it counts as won with a
	/// star (the bonus levels open after levels 3 and 16), so its tile in Select opens.
	/// </summary>
	static string PlayLevel(int level, params string[] commands)
	{
		// Level 1 is open without any saved score. Otherwise one star is stored for the level that
		// opens the target: level 3 for bonus 41, level 16 for bonus 42, and level - 1 for any
		// other level, so level 7 stores "sc_1_6". The record is written to this test's data path
		// before Play starts, so Select reads it.
		if (level > 1)
			new Dataset().Set("sc_1_" + (level == 41 ? 3 : level == 42 ? 16 : level - 1), "1");
		// In world_1.json a tile's id is the number of its level, so PointOf finds the Select tile
		// for the level.
		return PlayFromTile(PointOf(Path.Combine(Resources, "Worlds", "world_1.json"), level), commands);
	}

	/// <summary>From the start menu through the level select's tile and its Play button, then the commands.</summary>
	static string PlayFromTile(string tile, params string[] commands)
	{
		return Play("Start", ToTile(tile).Concat(commands).ToArray());
	}

	static string[] ToTile(string tile)
	{
		// The 3-second wait covers the move from Start to Select, which loads about two seconds
		// after Play is tapped. The 1-second waits let the level menu and the Game scene come in
		// before the next command.
		return new[] { "tap ButtonPlay", "wait 3", "tap " + tile, "wait 1", "tap ButtonPlayLevel", "wait 1" };
	}

	/// <summary>Stored solutions: level, start tile, then the swipes as arrow keys.</summary>
	static Dictionary<int, string[]> Solutions()
	{
		// Each line reads "level x y" followed by one letter per swipe. A later line for the same
		// level replaces an earlier one.
		Dictionary<int, string[]> solutions = new Dictionary<int, string[]>();
		foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Solutions.txt")))
		{
			string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Comment lines and lines with fewer than three fields are skipped. A non-numeric
			// first field makes int.Parse throw.
			if (parts.Length < 3 || line.StartsWith("#"))
				continue;
			List<string> commands = new List<string> { "tap (" + parts[1] + ", " + parts[2] + ")", "wait 0.5" };
			foreach (string d in parts.Skip(3))
				commands.Add("key " + (d == "N" ? "UpArrow" : d == "E" ? "RightArrow" : d == "S" ? "DownArrow" : "LeftArrow"));
			// The closing wait gives the win time to finish before the next command.
			commands.Add("wait 4");
			solutions[int.Parse(parts[0])] = commands.ToArray();
		}
		return solutions;
	}

	static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The instance is fetched on every read, so it follows whichever Game scene was loaded last.
	/// </summary>
	static GameGridLogic Logic
	{
		get { return GameGridLogic.GetInstance(); }
	}

	static int Count(string output, string line)
	{
		// Only whole lines count, after carriage returns are removed, so "sound: win" does not
		// also match a longer line.
		return output.Replace("\r", "").Split('\n').Count(l => l == line);
	}

	[Fact]
	public void LevelLoadsATilePerCellInTheWorldColours()
	{
		PlayLevel(1, "wait 1");

		JsonData json = JsonMapper.ToObject(File.ReadAllText(LevelFile(1)));
		// The tile grid has a one-cell border on every side. A 5×4 level, for example, gives a 7×6
		// grid with 42 TileSprites under GridRoot.
		int width = (int)json["width"] + 2, height = (int)json["height"] + 2;
		ColorSet colours = ColorManager.instance.GetColorSet(1);
		Assert.Equal(width * height, GameObject.Find("GridRoot").GetComponentsInChildren<TileSprite>().Length);
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
			{
				TileSprite tile = Get<TileSprite>("(" + x + ", " + y + ")");
				// Live cells take one of world 1's grid colours, and dead cells, including the
				// border, are fully transparent.
				if (Logic.GetTile(x, y).alive)
					Assert.Contains(tile.BackgroundColor, colours.gridColors);
				else
					Assert.Equal(0, tile.BackgroundColor.a);
			}
		Assert.Equal(colours.mainBackgroundColor, Get<SpriteRenderer>("SceneBackground").color);
	}

	[Theory]
	[InlineData(26, "Can't start on a star tile")]
	[InlineData(3, "Can't start on a arrow tile")]
	[InlineData(12, "Can't start on a portal tile")]
	[InlineData(7, "Can't start on a button tile")]
	[InlineData(25, "Can't start on a locked tile")]
	public void TappingATileThatCannotStartSaysWhy(int id, string text)
	{
		string point;
		// LevelWith supplies the first shipped level that holds the tile and the tile's point. The
		// expected hint text is checked word for word, including "a arrow".
		int level = LevelWith(id, out point);

		// A refused start plays cantStartThere, shows the reason in HintLabel and sets no start
		// position.
		string output = PlayLevel(level, "tap " + point, "wait 0.5");

		Assert.Contains("sound: cantStartThere", output);
		Assert.Equal(text, Get<UILabel>("HintLabel").text);
		Assert.False(Logic.HasStartPosition());
	}

	[Fact]
	public void SwipesKeysAndTapsInLineMoveTheLineUntilItStops()
	{
		// Level 1 starts at (1, 3), then the line moves once by swipe, once by arrow key and once
		// by tapping a cell in line. Each of the three moves plays either a short or a medium
		// swipe sound, and the line ends at (1, 1).
		string output = PlayLevel(1, "tap (1, 3)", "wait 0.5", "swipe right", "wait 1", "key DownArrow", "wait 1", "tap (1, 1)", "wait 1");

		Assert.Equal(new GridVector(1, 1), Logic.GetCurrentPos());
		Assert.Equal(3, Count(output, "sound: shortSwipe") + Count(output, "sound: mediumSwipe"));
	}

	[Fact]
	public void AWinKeepsTheScoreAndNextLoadsTheNextLevel()
	{
		// Two "scene: Game" lines are expected: the first load and the level that Next loads,
		// which becomes selected level 2.
		string output = PlayLevel(1, Solutions()[1].Concat(new[] { "tap ButtonNext", "wait 1.5" }).ToArray());

		Assert.Equal(1, Count(output, "sound: win"));
		Assert.True(GameStateManager.GetInstance().GetScore(1, 1) > 0);
		Assert.Equal(2, Count(output, "scene: Game"));
		Assert.Equal(2, GameStateManager.GetInstance().selectedLevelId);
	}

	[Fact]
	public void TheWinMenuSlidesInWithTheLevelNumberAndPlaysItsStars()
	{
		PlayLevel(1, Solutions()[1]);

		int stars = SceneStarManager.GetInstance().GetStarCount();
		Assert.Equal(stars, GameStateManager.GetInstance().GetScore(1, 1));
		Assert.Equal(Vector3.zero, GameObject.Find("WinMenu").transform.localPosition);
		Assert.Equal("1", Get<UILabel>("number").text);
		Assert.Equal(60, Get<UILabel>("number").fontSize);
		// One star plays only Star3, two stars play Star1 and Star2, and three play all of them.
		// Stars that are not played stay at zero scale.
		int[] played = stars == 1 ? new[] { 3 } : stars == 2 ? new[] { 1, 2 } : new[] { 1, 2, 3 };
		for (int i = 1; i <= 3; i++)
			Assert.Equal(played.Contains(i) ? Vector3.one : Vector3.zero, GameObject.Find("Star" + i).transform.localScale);
		SceneStarManager counted = SceneStarManager.GetInstance();
		// The bronze, silver and gold animations are taken in that order, one for each star
		// earned, and each must have stopped on its last frame.
		foreach (UI2DSpriteAnimation star in new[] { counted.bronzeAnimation, counted.silverAnimation, counted.goldAnimation }.Take(stars))
			Assert.Same(star.frames.Last(), star.GetComponent<UI2DSprite>().sprite2D);
	}

	[Fact]
	public void WhenNoMoveIsLeftTheUnwalkedTilesDieAndReloadPulsesEveryThreeSeconds()
	{
		// Seventy pairs of a 0.1 s wait and a print of ButtonReload sample its scale for about 7
		// s, long enough for two 3-second pulses to begin.
		string[] watch = Enumerable.Repeat(new[] { "wait 0.1", "show ButtonReload" }, 70).SelectMany(c => c).ToArray();
		// These four moves on level 1 leave the line with no move left and the level unwon.
		string output = PlayLevel(1, new[] { "tap (2, 3)", "key RightArrow", "key DownArrow", "key LeftArrow", "key UpArrow" }.Concat(watch).ToArray());

		Assert.DoesNotContain("sound: win", output);
		GridTile[] unwalked = Logic.GetTiles().Where(t => t.alive && t.mustwalk).ToArray();
		Assert.NotEmpty(unwalked);
		foreach (GridTile tile in unwalked)
		{
			Transform sprite = GameObject.Find("(" + tile.Position.x + ", " + tile.Position.y + ")").transform;
			Assert.False(sprite.Find("TileRenderer").GetComponent<SpriteRenderer>().enabled);
			// A dead tile hides its sprite and turns its background 180 degrees. The angle is
			// compared to 1 decimal place.
			Assert.Equal(180, sprite.Find("TileBackgroundRenderer").localEulerAngles.z, 1);
		}
		string[] scales = output.Replace("\r", "").Split('\n').Where(l => l.StartsWith("ButtonReload")).ToArray();
		// A pulse begins where a printed line leaves "scale (1, 1)" right after a line at that
		// scale. Scales 1, 1, 1.1, 1, 1.2 count 2.
		int pulses = scales.Where((l, i) => i > 0 && !l.Contains("scale (1, 1)") && scales[i - 1].Contains("scale (1, 1)")).Count();
		Assert.Equal(2, pulses);
	}

	[Fact]
	public void RAndTheReloadButtonFlashAndReloadTheLevel()
	{
		// The print 0.45 s after R catches the flash wall at full size. After that, the reload
		// button triggers a second reload.
		string output = PlayLevel(1, "key R", "wait 0.45", "show FlashWall", "wait 0.5", "tap ButtonReload", "wait 1");

		Assert.Equal(2, Count(output, "sound: reload"));
		// The first load plus two reloads give three "scene: Game" lines.
		Assert.Equal(3, Count(output, "scene: Game"));
		Assert.Contains("FlashWall pos (0, 0) scale (1, 1) color (0.9, 0.9, 0.9, 0.9)", output);
		Assert.Equal(2, GameStateManager.GetInstance().reloadCounter);
	}

	[Fact]
	public void TheMenuShowsAHintAndHidesAgain()
	{
		// While the menu is open, a tap on (1, 3) must not start the line. The second ButtonMenu
		// closes the menu, so the last show prints "no object: Menu".
		string output = PlayLevel(1, "tap ButtonMenu", "wait 0.5", "show HintLabel", "show Menu", "tap (1, 3)",
			"tap ButtonMenu", "wait 0.5", "show Menu");

		Assert.Contains("label \"Did you know?\\n", output);
		Assert.Contains("Menu pos", output);
		Assert.EndsWith("no object: Menu", output.TrimEnd());
		Assert.False(Logic.HasStartPosition());
		Assert.Equal(0, Get<UILabel>("HintLabel").color.a);
	}

	[Fact]
	public void MusicAndSoundButtonsToggleAsOnTheStartMenu()
	{
		string output = PlayLevel(1, "tap ButtonMenu", "wait 0.5", "tap ButtonMusic", "tap ButtonSound", "wait 0.5");

		Assert.True(GameObject.Find("ButtonMusic").transform.Find("cross").GetComponent<UI2DSprite>().enabled);
		Assert.True(GameObject.Find("ButtonSound").transform.Find("cross").GetComponent<UI2DSprite>().enabled);
		// The switches are saved as PlayerPrefs integers, 0 meaning off, so the second PlayLevel
		// below starts with both turned off.
		Assert.Equal(0, PlayerPrefs.GetInt("HearMusic", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("HearTunes", 1));
		Assert.False(Get<AudioManager>("GameManager").IsMusicPlaying());

		// Tapping both buttons again in a new play turns them back on. The output then ends with
		// the game music and the menu's click.
		output = PlayLevel(1, "tap ButtonMenu", "wait 0.5", "tap ButtonMusic", "tap ButtonSound", "tap ButtonMenu");

		Assert.False(GameObject.Find("ButtonMusic").transform.Find("cross").GetComponent<UI2DSprite>().enabled);
		Assert.EndsWith("music: gameMusic\nsound: click", output.Replace("\r", "").TrimEnd());
	}

	[Theory]
	[InlineData("key Escape")]
	[InlineData("tap ButtonMenu\nwait 0.5\ntap ButtonBack")]
	public void BackAndEscapeReturnToTheLevelSelectWithTheStartMusic(string back)
	{
		// An InlineData string holds several commands separated by newlines, and they are split
		// into separate commands here.
		string output = PlayLevel(1, back.Split('\n').Concat(new[] { "wait 0.5" }).ToArray());

		// Going back plays clickBack and flash1 and then loads Select. The start music begins just
		// before clickBack.
		Assert.EndsWith("sound: clickBack\nsound: flash1\nscene: Select", output.Replace("\r", "").TrimEnd());
		Assert.Contains("music: startMusic\nsound: clickBack", output.Replace("\r", ""));
	}

	/// <summary>The x scale of a tile's background as `show` printed it last.</summary>
	static string BackgroundScale(string output)
	{
		// Takes the most recent print of a TileBackgroundRenderer and returns the text between
		// "scale (", which is 7 characters, and the next comma. For "scale (0.55, 0.55, 1)" the
		// result is "0.55".
		string line = output.Replace("\r", "").Split('\n').Last(l => l.Contains("TileBackgroundRenderer"));
		return line.Substring(line.IndexOf("scale (") + 7).Split(',')[0];
	}

	[Fact]
	public void TheHintTilePulsesOnceItsTimeOrReloadsHavePassedWhileHintsAreOn()
	{
		string tile;
		// Tile id 29 is the hint tile. The test plays the first shipped level that has one.
		int level = LevelWith(29, out tile);
		// World 1: levels 1-5 show the hint after 5 s or two reloads, later ones after 30 s or
		// three; the tile then pulses every 6 s.
		float time = level <= 5 ? 5 : 30;
		// Each "key R\nwait 1" is split into two commands, repeated two or three times to reach
		// the level's reload count.
		string[] reloads = Enumerable.Repeat("key R\nwait 1", level <= 5 ? 2 : 3).SelectMany(r => r.Split('\n')).ToArray();
		string pulse = "0.55";

		// The tile is printed 4.5 s after the hint time and again 2 s later. The earlier print,
		// cut off at the last renderer line, must still show the resting scale 0.5, and the later
		// one the pulse scale 0.55.
		string output = PlayLevel(level, "wait " + (time + 4.5f), "show " + tile, "wait 2", "show " + tile);
		Assert.Equal("0.5", BackgroundScale(output.Substring(0, output.LastIndexOf("TileBackgroundRenderer"))));
		Assert.Equal(pulse, BackgroundScale(output));

		// Reloads alone, without waiting out the time, also start the pulse.
		output = PlayLevel(level, reloads.Concat(new[] { "wait 7", "show " + tile }).ToArray());
		Assert.Equal(pulse, BackgroundScale(output));

		// The level's first tile with id 1 is used as a start point. Once a line is started, the
		// hint never pulses.
		string start = PointOf(LevelFile(level), 1);
		output = PlayLevel(level, "tap " + start, "wait " + (time + 7), "show " + tile);
		Assert.Equal("0.5", BackgroundScale(output));

		// Turning hints off in the start menu's options carries into the next PlayLevel, and the
		// tile then stays at 0.5.
		output = Play("Start", new[] { "tap ButtonOptions", "wait 1", "tap ButtonHints", "tap ButtonCloseOptions", "wait 1" });
		output = PlayLevel(level, "wait " + (time + 7), "show " + tile);
		Assert.Equal("0.5", BackgroundScale(output));
	}

	[Fact]
	public void EveryShippedLevelPlaysToItsWinWithItsStoredSolution()
	{
		Dictionary<int, string[]> solutions = Solutions();
		// Levels 1 to 20 one after the other through Next; after 20, Next returns to the level select.
		List<string> commands = new List<string>();
		for (int level = 1; level <= 20; level++)
			commands.AddRange(solutions[level].Concat(new[] { "tap ButtonNext", "wait 1.5" }));
		// Splitting on "scene: Game\n" leaves the output before the first load in games[0] and one
		// segment for each level. Level 20's Next goes to Select, so 20 levels give 21 parts.
		string[] games = PlayLevel(1, commands.ToArray()).Replace("\r", "").Split(new[] { "scene: Game\n" }, StringSplitOptions.None);

		Assert.Equal(21, games.Length);
		for (int level = 1; level <= 20; level++)
			Assert.True(Count(games[level], "sound: win") == 1, "level " + level + " is not won:\n" + games[level]);
		Assert.EndsWith("scene: Select", games[20].TrimEnd());

		// Each bonus level is played on its own. PlayLevel saves the score that opens it first.
		foreach (int level in new[] { 41, 42 })
			Assert.True(Count(PlayLevel(level, solutions[level]), "sound: win") == 1, "level " + level + " is not won");
	}

	[Fact]
	public void WorldTwoOpensAtFortyStarsAndItsFirstLevelPlaysToAWin()
	{
		Dataset saved = new Dataset();
		// Thirteen three-star levels and one one-star level give 13 × 3 + 1 = 40 stars, which is
		// world 2's threshold.
		for (int level = 1; level <= 13; level++)
			saved.Set("sc_1_" + level, "3");
		saved.Set("sc_1_14", "1");
		// The point comes from world 2's map, and the "World 2/" prefix names the tile under that
		// world's object.
		string tile = "World 2/" + PointOf(Path.Combine(Resources, "Worlds", "world_2.json"), 1);
		Play("Start", "tap ButtonPlay", "wait 3");

		LevelSelectTile first = LevelSelectGridRenderer.GetInstance().GetWorldInstance(2).GetLevel(1);
		Assert.Equal("1", first.GetComponentInChildren<UILabel>().text);
		Assert.Null(first.LockSprite.sprite2D);
		// Worlds 3 to 6 stay locked but must still have a usable scale and lock position after the
		// layout.
		for (int world = 3; world <= 6; world++)
		{
			Assert.InRange(GameObject.Find("World " + world).transform.localScale.x, 1, 1000);
			Assert.InRange(GameObject.Find("Lock " + world).transform.position.x, -10000, 10000);
		}

		// World 2's level 1 is played with the stored moves of world 1's level 1, and the stars
		// are scored under world 2.
		string output = PlayFromTile(tile, Solutions()[1]);
		Assert.Equal(1, Count(output, "sound: win"));
		Assert.Equal(SceneStarManager.GetInstance().GetStarCount(), GameStateManager.GetInstance().GetScore(2, 1));
	}

	/// <summary>
	/// Gives the loaded scene's GameGridLogic a grid of its own (rows from the top, bordered as
	/// the level files are) with the line started at a point; level 1's tiles stay drawn under it,
	/// so the grid must fit inside level 1.
	/// </summary>
	static void Grid(int startX, int startY, params string[] rows)
	{
		// The JSON is shaped like a level file. Width is the token count of the first row, height
		// is the number of rows, and the rows become one flat array from the top. Rows "0 1 0" and
		// "1 6 1" give width 3, height 2 and data 0,1,0,1,6,1. Rows of unequal length would shift
		// the later cells.
		string json = "{\"width\":" + rows[0].Split(' ').Length + ",\"height\":" + rows.Length
			+ ",\"layers\":[{\"data\":[" + string.Join(",", rows.Select(r => r.Replace(' ', ','))) + "]}]}";
		// The new GridData replaces the scene's grid, and the start position is set on it after
		// that.
		Logic.mGridData = new GridData(Get<JsonResources>("Grid").GetData(JsonMapper.ToObject(json)));
		Logic.SetStartPosition(startX, startY);
	}

	static GridVector Move(Flags direction)
	{
		// The direction is set first, then one UpdateLine is run, and the position where the line
		// stopped is returned.
		Logic.SetDirection(direction);
		Logic.UpdateLine();
		return Logic.GetCurrentPos();
	}

	static GridTile Tile(int x, int y)
	{
		return Logic.GetTile(x, y);
	}

	[Fact]
	public void ArrowsRedirectAndRefuseHeadOnEntry()
	{
		PlayLevel(1);
		// The bottom row is y = 1. Going east from (1, 1), tile 6 at (2, 1) sends the line up to
		// (2, 2).
		Grid(1, 1, "0 1 0", "1 6 1");
		Assert.Equal(new GridVector(2, 2), Move(Flags.East));

		Grid(3, 1, "0 1 0", "1 3 1");
		// Going west into arrow tile 3 is refused: the line stays at (3, 1), and the arrow tile
		// stays alive.
		Assert.Equal(new GridVector(3, 1), Move(Flags.West));
		Assert.True(Tile(2, 1).alive);
	}

	[Fact]
	public void TheButtonUnlocksTheLocks()
	{
		PlayLevel(1);
		// The lock (25) is at (2, 2) and the button (7) is at (2, 1). The first move east is
		// blocked by the lock. Going south, east onto the button and then north lets the line
		// enter the lock, which now shows lock_open.
		Grid(1, 2, "1 25", "1 7");
		Assert.Equal(new GridVector(1, 2), Move(Flags.East));
		Move(Flags.South);
		Move(Flags.East);
		Assert.Equal(new GridVector(2, 2), Move(Flags.North));
		Assert.Equal("lock_open", GameGridRenderer.GetInstance().GetTileSprite(2, 2).TileRenderer.sprite.name);
	}

	[Fact]
	public void WallsBlockTheirSides()
	{
		PlayLevel(1);
		// Wall tile 11 stops a line that comes from the west, but a line from the east enters it
		// at (2, 1).
		Grid(1, 1, "1 11 1");
		Assert.Equal(new GridVector(1, 1), Move(Flags.East));
		Grid(3, 1, "1 11 1");
		Assert.Equal(new GridVector(2, 1), Move(Flags.West));
		// Tile 24 stops entry from the side, but a line from the top passes through it down to (2,
		// 1). Tile 23 stops the line coming from above.
		Grid(1, 2, "0 1 0", "1 24 1", "0 1 0");
		Assert.Equal(new GridVector(1, 2), Move(Flags.East));
		Grid(2, 3, "0 1 0", "1 24 1", "0 1 0");
		Assert.Equal(new GridVector(2, 1), Move(Flags.South));
		Grid(2, 3, "0 1 0", "1 23 1", "0 1 0");
		Assert.Equal(new GridVector(2, 3), Move(Flags.South));

		// Resting on a wall whose one neighbour is a locked lock, no move is left: the level is lost.
		string output = Play("Start", ToTile("(1, 5)").Concat(RestOnAWallBesideALock()));
		Assert.DoesNotContain("Exception", output);
		// With no move left, GameController sets playReloadButton, which here marks the level as
		// lost.
		Assert.True(GameController.GetInstance().playReloadButton);
	}

	static IEnumerable<string> RestOnAWallBesideALock()
	{
		// The line starts at (2, 3) above wall 24 at (2, 2), with lock 25 to the wall's west and
		// dead cells everywhere else. Only the direction is set, so the scene's own update moves
		// the line during the wait.
		Grid(2, 3, "0 1 0", "25 24 0", "0 0 0");
		Logic.SetDirection(Flags.South);
		yield return "wait 1";
	}

	[Fact]
	public void APortalCarriesTheLineToItsTwin()
	{
		PlayLevel(1);
		// The two portals (12) are at (2, 1) and (4, 1) with a dead cell between them. The line
		// leaves the twin and goes on to (5, 1), and both portals die.
		Grid(1, 1, "1 12 0 12 1");
		Assert.Equal(new GridVector(5, 1), Move(Flags.East));
		Assert.False(Tile(2, 1).alive);
		Assert.False(Tile(4, 1).alive);
	}

	[Fact]
	public void ABridgeIsCrossedOnceEachWay()
	{
		PlayLevel(1);
		// Bridge 22 at (2, 2) stays alive after one crossing east to (3, 2). Going north, west and
		// then south crosses it the other way down to (2, 1), which sets both traveled flags.
		Grid(1, 2, "0 1 1", "1 22 1", "0 1 0");
		Assert.Equal(new GridVector(3, 2), Move(Flags.East));
		Assert.True(Tile(2, 2).alive);
		Move(Flags.North);
		Assert.Equal(new GridVector(2, 3), Move(Flags.West));
		Assert.Equal(new GridVector(2, 1), Move(Flags.South));
		BridgeTile bridge = (BridgeTile)Tile(2, 2);
		Assert.True(bridge.traveledHorizontal && bridge.traveledVertical);
	}

	[Fact]
	public void StarsInOrderCountAndOneOutOfOrderVoidsTheRest()
	{
		PlayLevel(1);
		// Stars 26, 27 and 28 taken in that order count 3, and the last one stays collectable.
		Grid(1, 1, "1 26 27 28 1");
		Move(Flags.East);
		Assert.Equal(3, SceneStarManager.GetInstance().GetStarCount());
		Assert.True(((StarTile)Tile(4, 1)).collectable);

		PlayLevel(1);
		// With 27 taken before 26 the count is 2, and no star tile stays collectable.
		Grid(1, 1, "1 27 26 28 1");
		Move(Flags.East);
		Assert.Equal(2, SceneStarManager.GetInstance().GetStarCount());
		Assert.All(new[] { 2, 3, 4 }, x => Assert.False(((StarTile)Tile(x, 1)).collectable));
	}
}
