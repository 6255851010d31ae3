// The scenes of the six grid examples, each named after its script's class: the script with a
// blank cell prefab and a root for the cells (for the grid behaviours, the tile grid builder's
// own object).
using UnityEngine;
using Gamelogic.Grids;
using Gamelogic.Grids.Examples;

public static partial class Scenes
{
	/// <summary>A cell prefab showing a blank sprite, or the first of its frames.</summary>
	static SpriteCell CellPrefab(params Sprite[] frames)
	{
		GameObject prefab = Prefab("Cell");
		prefab.AddComponent<SpriteRenderer>().sprite = frames.Length > 0 ? frames[0] : Blank("Cell");
		SpriteCell cell = prefab.AddComponent<SpriteCell>();
		cell.frames = frames;
		return cell;
	}

	static void FlatHexTestScene()
	{
		MainCamera();
		FlatHexTest test = Make<FlatHexTest>("FlatHexTest");
		test.cellPrefab = CellPrefab();
		test.root = Make("Root");
	}

	static void FlatBrickTestScene()
	{
		MainCamera();
		FlatBrickTest test = Make<FlatBrickTest>("FlatBrickTest");
		test.cellPrefab = CellPrefab();
		test.root = Make("Root");
	}

	static void FlatRhombTestScene()
	{
		MainCamera();
		FlatRhombTest test = Make<FlatRhombTest>("FlatRhombTest");
		test.cellPrefab = CellPrefab();
		test.root = Make("Root");
	}

	/// <summary>A pointy-hex tile grid builder (a hexagon of radius 4) with the script after it.</summary>
	static T PointyHexGrid<T>(params Sprite[] frames) where T : Component
	{
		PointyHexTileGridBuilder builder = Make<PointyHexTileGridBuilder>("Grid");
		builder.CellPrefab = CellPrefab(frames);
		builder.GridShape = PointyHexTileGridBuilder.Shape.Hexagon;
		builder.Size = 4;
		return builder.gameObject.AddComponent<T>();
	}

	static void DiffusionHexScene()
	{
		MainCamera();
		PointyHexGrid<DiffusionHex>();
	}

	static void PrimsAlgorithmHexScene()
	{
		MainCamera();
		PointyHexGrid<PrimsAlgorithmHex>(Blank("Cell_0"), Blank("Cell_1"), Blank("Cell_2"), Blank("Cell_3"));
	}

	static void HexWorldScene()
	{
		MainCamera();
		FlatHexTileGridBuilder builder = Make<FlatHexTileGridBuilder>("Grid");
		builder.CellPrefab = CellPrefab();
		builder.Size = 4;
		builder.gameObject.AddComponent<HexWorld>().heightMap = new Texture2D(64, 64);
	}
}
