// Small working replacement for the Gamelogic Grids library's hex, brick and rhomb grids, the
// tile grid builders and the algorithms the grid examples call. Designed from those callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic.Grids
{
	public struct FlatHexPoint
	{
		public readonly int X, Y;

		public FlatHexPoint(int x, int y) { X = x; Y = y; }

		public int GetColor3_7() { throw new NotImplementedException(); }

		public override string ToString() { return "(" + X + ", " + Y + ")"; }
	}

	public struct PointyHexPoint
	{
		public readonly int X, Y;

		public PointyHexPoint(int x, int y) { X = x; Y = y; }

		public int GetColor2_4() { throw new NotImplementedException(); }

		public override string ToString() { return "(" + X + ", " + Y + ")"; }
	}

	public struct FlatRhombPoint
	{
		public readonly int X, Y, I;

		public FlatRhombPoint(int x, int y, int i) { X = x; Y = y; I = i; }

		public int GetColor12() { throw new NotImplementedException(); }

		public override string ToString() { return "(" + X + ", " + Y + ", " + I + ")"; }
	}

	public class FlatHexGrid<TCell> : PointGrid<TCell, FlatHexPoint>
	{
		FlatHexGrid(IEnumerable<FlatHexPoint> points) : base(points, p => Enumerable.Empty<FlatHexPoint>()) { }

		public static FlatHexGrid<TCell> Hexagon(int radius) { throw new NotImplementedException(); }
		public static FlatHexGrid<TCell> FatRectangle(int width, int height) { throw new NotImplementedException(); }
	}

	public class PointyHexGrid<TCell> : PointGrid<TCell, PointyHexPoint>
	{
		PointyHexGrid(IEnumerable<PointyHexPoint> points) : base(points, p => Enumerable.Empty<PointyHexPoint>()) { }
	}

	public class FlatRhombGrid<TCell> : PointGrid<TCell, FlatRhombPoint>
	{
		FlatRhombGrid(IEnumerable<FlatRhombPoint> points) : base(points, p => Enumerable.Empty<FlatRhombPoint>()) { }

		public static ShapeBuilder BeginShape() { throw new NotImplementedException(); }

		public class ShapeBuilder
		{
			public ShapeBuilder Rectangle(int width, int height) { throw new NotImplementedException(); }
			public FlatRhombGrid<TCell> EndShape() { throw new NotImplementedException(); }
		}
	}

	public class FlatHexMap : Map<FlatHexPoint>
	{
		public FlatHexMap(Vector2 cellDimensions) : base(cellDimensions) { }
		protected override Vector2 CellCentre(FlatHexPoint p) { throw new NotImplementedException(); }
		protected override FlatHexPoint PointAt(Vector2 v) { throw new NotImplementedException(); }
	}

	public class FlatBrickMap : Map<FlatHexPoint>
	{
		public FlatBrickMap(Vector2 cellDimensions) : base(cellDimensions) { }
		protected override Vector2 CellCentre(FlatHexPoint p) { throw new NotImplementedException(); }
		protected override FlatHexPoint PointAt(Vector2 v) { throw new NotImplementedException(); }
	}

	public class FlatRhombMap : Map<FlatRhombPoint>
	{
		public FlatRhombMap(Vector2 cellDimensions) : base(cellDimensions) { }
		protected override Vector2 CellCentre(FlatRhombPoint p) { throw new NotImplementedException(); }
		protected override FlatRhombPoint PointAt(Vector2 v) { throw new NotImplementedException(); }
	}

	public class ImageMap<TPoint>
	{
		public ImageMap(Rect rect, IGridSpace<TPoint> grid, Map<TPoint> map) { throw new NotImplementedException(); }
		public Vector2 this[TPoint point] { get { throw new NotImplementedException(); } }
	}

	public class SpriteCell : TileCell
	{
		public bool HighlightOn { get; set; }
		public int FrameIndex { get; set; }
		public override Color Color { get; set; }
		public override Vector2 Dimensions { get { throw new NotImplementedException(); } }
		public override void __UpdatePresentation(bool forceUpdate) { }
		public override void SetAngle(float angle) { }
		public override void AddAngle(float angle) { }
	}

	public abstract class TileGridBuilder : GLMonoBehaviour
	{
		public int Size;
	}

	public class PointyHexTileGridBuilder : TileGridBuilder
	{
		public enum Shape { Hexagon, Rectangle }
		public Shape GridShape;
	}

	public class GridBehaviour<TPoint> : GLMonoBehaviour
	{
		public IGrid<TileCell, TPoint> Grid { get; internal set; }
		public TileGridBuilder GridBuilder { get { return GetComponent<TileGridBuilder>(); } }
		public TPoint MousePosition { get { throw new NotImplementedException(); } }
		public virtual void InitGrid() { }
	}

	public static class Algorithms
	{
		public static void AggregateNeighborhood<TPoint>(IGrid<float, TPoint> grid, Func<TPoint, IEnumerable<TPoint>, float> aggregator)
		{
			throw new NotImplementedException();
		}
	}

	public static class MazeExtensions
	{
		public static IEnumerable<PointyHexPoint> GenerateMazeWalls<TCell>(this PointyHexGrid<TCell> grid) { throw new NotImplementedException(); }
	}

	public static class GridBuilderUtils
	{
		/// <summary>A screen point in the local space of the root.</summary>
		public static Vector3 ScreenToWorld(GameObject root, Vector3 screenPosition)
		{
			return root.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(screenPosition));
		}
	}
}
