/*
 * Plays example scenes of the grid library and checks what they draw and how they answer taps.
 * Each check is an iterator that yields one command at a time to Run. Its assertions run when the
 * next command is pulled, after the scene has handled the previous one. Cells are found under a
 * named root object and identified by the numbers in their names. Colours are read back from each
 * cell's SpriteRenderer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Gamelogic.Grids;
using Gamelogic.Grids.Examples;
using UnityEngine;
using Xunit;

public class ExampleTests : GameTest
{
	/// <summary>Plays a scene reading one command at a time, so the code between yields runs between commands.</summary>
	static string Run(string scene, IEnumerable<string> commands)
	{
		// The iterator is lazy, so each ReadLine first runs the test code that sits before the
		// next yield, and a null from ReadLine ends the commands.
		return Play(scene, new Lines(commands));
	}

	class Lines : TextReader
	{
		readonly IEnumerator<string> lines;

		public Lines(IEnumerable<string> lines) { this.lines = lines.GetEnumerator(); }

		public override string ReadLine() { return lines.MoveNext() ? lines.Current : null; }
	}

	static SpriteCell[] Cells(string root)
	{
		return GameObject.Find(root).GetComponentsInChildren<SpriteCell>();
	}

	static Color Shown(SpriteCell cell)
	{
		return cell.GetComponent<SpriteRenderer>().color;
	}

	/// <summary>The numbers of a cell's name, "(x, y)" or "(x, y, i)".</summary>
	static int[] Numbers(string name)
	{
		// For example, "(2, -1)" is trimmed to "2, -1" and split into "2" and " -1"; int.Parse
		// allows the leading space, giving [2, -1].
		return name.Trim('(', ')').Split(',').Select(int.Parse).ToArray();
	}

	[Theory]
	[InlineData("FlatHexTest", 61)]
	[InlineData("FlatBrickTest", 63)]
	[InlineData("FlatRhombTest", 36)]
	public void FlatExamplesColourTheirCellsAndATapTogglesTheCellUnderIt(string scene, int count)
	{
		string output = Run(scene, TapEachCellThenOffTheGrid(count));

		// Only the scene line may be printed, so any log or error from the scene fails the test.
		Assert.Equal("scene: " + scene + "\n", output.Replace("\r", ""));
	}

	IEnumerable<string> TapEachCellThenOffTheGrid(int count)
	{
		yield return "wait 0.1";
		SpriteCell[] cells = Cells("Root");
		Assert.Equal(count, cells.Length);
		foreach (SpriteCell cell in cells)
		{
			int[] n = Numbers(cell.name);
			// Rhomb cells have three numbers in their names and take their colour from GetColor12;
			// hex and brick cells have two numbers and use GetColor3_7.
			int colour = n.Length == 3 ? new FlatRhombPoint(n[0], n[1], n[2]).GetColor12() : new FlatHexPoint(n[0], n[1]).GetColor3_7();
			Assert.Equal(ExampleUtils.Colors[colour], Shown(cell));
			if (n.Length == 3)
				Assert.Equal((360 - 120 * n[2]) % 360, cell.transform.localEulerAngles.z, 2);
		}
		// 36 is the rhomb count, so the neighbour check runs only for hex and brick.
		if (count != 36)
			NeighboursDiffer(cells);
		for (int i = 0; i < cells.Length; i++)
		{
			yield return "tap " + cells[i].name;
			Assert.True(cells[i].HighlightOn);
			Assert.NotEqual(cells[i].Color, Shown(cells[i]));
			// Taps add up: after i + 1 taps exactly i + 1 cells are lit, so a tap never turns off
			// another cell.
			Assert.Equal(i + 1, cells.Count(c => c.HighlightOn));
		}
		// A tap at this far point hits no cell and changes nothing; tapping cell 0 again then
		// turns it off and restores its own colour.
		new GameObject("Off").transform.position = new Vector3(5000, 5000, 0);
		yield return "tap Off";
		Assert.All(cells, c => Assert.True(c.HighlightOn));
		yield return "tap " + cells[0].name;
		Assert.False(cells[0].HighlightOn);
		Assert.Equal(cells[0].Color, Shown(cells[0]));
	}

	[Fact]
	public void DiffusionSpreadsALeftTapFrameByFrameAndARightTapEmptiesACell()
	{
		Color off = ExampleUtils.Colors[4];
		Dictionary<string, float> spread = new Dictionary<string, float>();
		// Both runs are the same up to the last command, a plain wait or a right tap on the
		// centre, so a lower red in the second run shows the tap emptied the cell.
		Run("DiffusionHex", Diffuse(off, "wait 0.033", spread));
		Dictionary<string, float> emptied = new Dictionary<string, float>();
		Run("DiffusionHex", Diffuse(off, "tap (0, 0) right", emptied));

		Assert.True(emptied["(0, 0)"] < spread["(0, 0)"]);
		Assert.True(emptied["(1, 0)"] < spread["(1, 0)"]);
	}

	/// <summary>A left tap on the centre, checks of the spread, then the last command; keeps the red of each cell.</summary>
	IEnumerable<string> Diffuse(Color off, string last, Dictionary<string, float> red)
	{
		yield return "wait 0.1";
		SpriteCell[] cells = Cells("Grid");
		Assert.All(cells, c => Assert.Equal(off, Shown(c)));
		yield return "tap (0, 0)";
		foreach (SpriteCell cell in cells)
		{
			int[] n = Numbers(cell.name);
			// Hex distance from the centre: (2, -1) gives max(2, 1, 1) = 2 and must already be
			// coloured, while (3, 0) gives 3 and must still be off.
			int distance = Math.Max(Math.Abs(n[0]), Math.Max(Math.Abs(n[1]), Math.Abs(n[0] + n[1])));
			Assert.Equal(distance >= 3, Shown(cell) == off);
		}
		yield return "wait 0.05";
		Assert.All(cells, c => Assert.True(Shown(c).r > off.r));
		yield return last;
		foreach (SpriteCell cell in cells)
			red[cell.name] = Shown(cell).r;
	}

	[Fact]
	public void HexWorldScalesEachCellByTheRedOfThePixelUnderIt()
	{
		Run("HexWorld", PaintLeftHalfThenBuild());

		SpriteCell[] cells = Cells("Grid");
		Assert.Equal(61, cells.Length);
		// Cells left of the centre sit on the painted half and must have a y scale of 2; the rest
		// must have 0.01, to four decimals.
		Assert.All(cells, c => Assert.Equal(c.transform.localPosition.x < 0 ? 2 : 0.01f, c.transform.localScale.y, 4));
	}

	IEnumerable<string> PaintLeftHalfThenBuild()
	{
		Texture2D map = GameObject.Find("Grid").GetComponent<HexWorld>().heightMap;
		for (int x = 0; x < map.width / 2; x++)
			for (int y = 0; y < map.height; y++)
				map.SetPixel(x, y, new Color(0.5f, 0.2f, 0, 1));
		yield return "wait 0.1";
	}

	[Fact]
	public void PrimsMazeColoursAnEvenHexagonAndJoinsEveryRoomByOnePath()
	{
		Run("PrimsAlgorithmHex", new[] { "wait 0.1" });

		IGrid<TileCell, PointyHexPoint> grid = GameObject.Find("Grid").GetComponent<PrimsAlgorithmHex>().Grid;
		Func<PointyHexPoint, int> frame = p => ((SpriteCell)grid[p]).FrameIndex;
		// A cell's frame is 0 when closed, otherwise its GetColor2_4 value; rooms are the cells
		// whose value is 3 and all of them must be open.
		Assert.All(grid, p => Assert.Contains(frame(p), new[] { 0, p.GetColor2_4() }));
		List<PointyHexPoint> open = grid.Where(p => frame(p) != 0).ToList();
		List<PointyHexPoint> rooms = grid.Where(p => p.GetColor2_4() == 3).ToList();
		Assert.Subset(new HashSet<PointyHexPoint>(open), new HashSet<PointyHexPoint>(rooms));
		// The open cells that are not rooms are the links. A tree joining n rooms has n - 1 of
		// them, so 10 rooms need 9 links and 19 open cells in all.
		Assert.Equal(rooms.Count - 1, open.Count - rooms.Count);

		// A breadth-first walk over open cells from the first one must reach every open cell, so
		// the maze is one connected piece.
		HashSet<PointyHexPoint> reached = new HashSet<PointyHexPoint> { open[0] };
		Queue<PointyHexPoint> queue = new Queue<PointyHexPoint>(reached);
		while (queue.Count > 0)
			foreach (PointyHexPoint q in grid.GetNeighbors(queue.Dequeue()))
				if (frame(q) != 0 && reached.Add(q))
					queue.Enqueue(q);
		Assert.Equal(open.Count, reached.Count);
	}

	[Theory]
	[InlineData(3, PointyHexTileGridBuilder.Shape.Hexagon, "The size must be even!")]
	[InlineData(4, PointyHexTileGridBuilder.Shape.Rectangle, "Shape must be Hexagon")]
	public void PrimsLogsItsErrorAndLeavesTheCellsAsBuiltForAnOddSizeOrAnotherShape(int size, PointyHexTileGridBuilder.Shape shape, string error)
	{
		// Either setting makes the maze step log its error, and every cell keeps frame 0.
		string output = Run("PrimsAlgorithmHex", Build(size, shape));

		Assert.Contains(error, output);
		Assert.All(Cells("Grid"), c => Assert.Equal(0, c.FrameIndex));
	}

	IEnumerable<string> Build(int size, PointyHexTileGridBuilder.Shape shape)
	{
		PointyHexTileGridBuilder builder = GameObject.Find("Grid").GetComponent<PointyHexTileGridBuilder>();
		// These settings run on the first read, before the first wait command.
		builder.Size = size;
		builder.GridShape = shape;
		yield return "wait 0.1";
	}

	/// <summary>Hex and brick cells next to each other lie within 1.6 times the nearest spacing.</summary>
	static void NeighboursDiffer(SpriteCell[] cells)
	{
		float nearest = float.MaxValue;
		foreach (SpriteCell a in cells)
			foreach (SpriteCell b in cells)
				if (a != b)
					nearest = Math.Min(nearest, Vector3.Distance(a.transform.position, b.transform.position));
		foreach (SpriteCell a in cells)
			foreach (SpriteCell b in cells)
				if (a != b && Vector3.Distance(a.transform.position, b.transform.position) < 1.6f * nearest)
					Assert.NotEqual(Shown(a), Shown(b));
	}
}
