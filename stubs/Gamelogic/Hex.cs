// Small working replacement for the Gamelogic Grids library's hex and brick grids: points in
// axial coordinates, the shapes, the colourings and the maps the grid examples call, and the
// image map. Designed from those callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic.Grids
{
	/// <summary>
	/// Axial hex coordinates shared by flat and pointy hexes: the six neighbours of (x, y) lie at
	/// these offsets, and the cells within a radius form a hexagon.
	/// </summary>
	internal static class HexMath
	{
		static readonly int[] DX = { 1, 0, -1, -1, 0, 1 };
		static readonly int[] DY = { 0, 1, 1, 0, -1, -1 };

		internal static int Mod(int a, int n)
		{
			return ((a % n) + n) % n;
		}

		internal static IEnumerable<T> Neighbors<T>(int x, int y, Func<int, int, T> point)
		{
			for (int i = 0; i < 6; i++)
				yield return point(x + DX[i], y + DY[i]);
		}

		/// <summary>Points at most radius steps from (0, 0).</summary>
		internal static IEnumerable<T> Hexagon<T>(int radius, Func<int, int, T> point)
		{
			for (int x = -radius; x <= radius; x++)
				for (int y = Math.Max(-radius, -radius - x); y <= Math.Min(radius, radius - x); y++)
					yield return point(x, y);
		}

		/// <summary>
		/// Width lines of height points; each line starts half a step back every second line, so
		/// the lines stand side by side as a rectangle.
		/// </summary>
		internal static IEnumerable<T> Rectangle<T>(int width, int height, Func<int, int, T> point)
		{
			for (int line = 0; line < width; line++)
				for (int i = 0; i < height; i++)
					yield return point(line, i - line / 2);
		}

		/// <summary>The hex nearest to fractional axial coordinates (rounded in cube coordinates).</summary>
		internal static void Round(float q, float r, out int x, out int y)
		{
			float s = -q - r;
			int rq = Mathf.RoundToInt(q), rr = Mathf.RoundToInt(r), rs = Mathf.RoundToInt(s);
			float dq = Mathf.Abs(rq - q), dr = Mathf.Abs(rr - r), ds = Mathf.Abs(rs - s);
			if (dq > dr && dq > ds)
				rq = -rr - rs;
			else if (dr > ds)
				rr = -rq - rs;
			x = rq;
			y = rr;
		}
	}

	/// <summary>A flat-topped hex (or a brick): X counts columns, Y goes up a column.</summary>
	public struct FlatHexPoint
	{
		public readonly int X, Y;

		public FlatHexPoint(int x, int y) { X = x; Y = y; }

		/// <summary>Seven colours, (X + 3Y) mod 7: a cell and its six neighbours all differ.</summary>
		public int GetColor3_7() { return HexMath.Mod(X + 3 * Y, 7); }

		public override string ToString() { return "(" + X + ", " + Y + ")"; }
	}

	/// <summary>A pointy-topped hex: Y counts rows, X goes along a row.</summary>
	public struct PointyHexPoint
	{
		public readonly int X, Y;

		public PointyHexPoint(int x, int y) { X = x; Y = y; }

		/// <summary>
		/// Four colours by the parities of X and Y, so neighbours differ: both even gives 3, both
		/// odd gives 0.
		/// </summary>
		public int GetColor2_4() { return 3 - HexMath.Mod(X, 2) - 2 * HexMath.Mod(Y, 2); }

		public override string ToString() { return "(" + X + ", " + Y + ")"; }
	}

	public class FlatHexGrid<TCell> : PointGrid<TCell, FlatHexPoint>
	{
		FlatHexGrid(IEnumerable<FlatHexPoint> points)
			: base(points, p => HexMath.Neighbors(p.X, p.Y, (x, y) => new FlatHexPoint(x, y))) { }

		public static FlatHexGrid<TCell> Hexagon(int radius)
		{
			return new FlatHexGrid<TCell>(HexMath.Hexagon(radius, (x, y) => new FlatHexPoint(x, y)));
		}

		/// <summary>Width columns of height cells each; odd columns stand half a cell higher.</summary>
		public static FlatHexGrid<TCell> FatRectangle(int width, int height)
		{
			return new FlatHexGrid<TCell>(HexMath.Rectangle(width, height, (x, y) => new FlatHexPoint(x, y)));
		}
	}

	public class PointyHexGrid<TCell> : PointGrid<TCell, PointyHexPoint>
	{
		PointyHexGrid(IEnumerable<PointyHexPoint> points)
			: base(points, p => HexMath.Neighbors(p.X, p.Y, (x, y) => new PointyHexPoint(x, y))) { }

		public static PointyHexGrid<TCell> Hexagon(int radius)
		{
			return new PointyHexGrid<TCell>(HexMath.Hexagon(radius, (x, y) => new PointyHexPoint(x, y)));
		}

		/// <summary>Height rows of width cells each; odd rows stand half a cell to the right.</summary>
		public static PointyHexGrid<TCell> Rectangle(int width, int height)
		{
			return new PointyHexGrid<TCell>(HexMath.Rectangle(height, width, (y, x) => new PointyHexPoint(x, y)));
		}
	}

	/// <summary>Flat-topped hexes of the given width and height, columns three quarters of a width apart.</summary>
	public class FlatHexMap : Map<FlatHexPoint>
	{
		public FlatHexMap(Vector2 cellDimensions) : base(cellDimensions) { }

		protected override Vector2 CellCentre(FlatHexPoint p)
		{
			return new Vector2(p.X * 0.75f * cellDimensions.x, (p.Y + p.X / 2f) * cellDimensions.y);
		}

		protected override FlatHexPoint PointAt(Vector2 v)
		{
			float q = v.x / (0.75f * cellDimensions.x);
			int x, y;
			HexMath.Round(q, v.y / cellDimensions.y - q / 2, out x, out y);
			return new FlatHexPoint(x, y);
		}
	}

	/// <summary>Pointy-topped hexes of the given width and height, rows three quarters of a height apart.</summary>
	public class PointyHexMap : Map<PointyHexPoint>
	{
		public PointyHexMap(Vector2 cellDimensions) : base(cellDimensions) { }

		protected override Vector2 CellCentre(PointyHexPoint p)
		{
			return new Vector2((p.X + p.Y / 2f) * cellDimensions.x, p.Y * 0.75f * cellDimensions.y);
		}

		protected override PointyHexPoint PointAt(Vector2 v)
		{
			float r = v.y / (0.75f * cellDimensions.y);
			int x, y;
			HexMath.Round(v.x / cellDimensions.x - r / 2, r, out x, out y);
			return new PointyHexPoint(x, y);
		}
	}

	/// <summary>
	/// Flat hexes laid as bricks: whole cells side by side in columns, each column half a cell
	/// higher than the one before, so a brick touches six others as a hex does.
	/// </summary>
	public class FlatBrickMap : Map<FlatHexPoint>
	{
		public FlatBrickMap(Vector2 cellDimensions) : base(cellDimensions) { }

		protected override Vector2 CellCentre(FlatHexPoint p)
		{
			return new Vector2(p.X * cellDimensions.x, (p.Y + p.X / 2f) * cellDimensions.y);
		}

		protected override FlatHexPoint PointAt(Vector2 v)
		{
			int x = Mathf.RoundToInt(v.x / cellDimensions.x);
			return new FlatHexPoint(x, Mathf.FloorToInt(v.y / cellDimensions.y - x / 2f + 0.5f));
		}
	}

	/// <summary>
	/// The cell centres of a grid, as laid by a map, stretched over an image rectangle: the
	/// lowest centres fall on the rectangle's lower left corner, the highest on its upper right.
	/// </summary>
	public class ImageMap<TPoint>
	{
		readonly Rect rect;
		readonly Map<TPoint> map;
		readonly Vector2 min, size;

		public ImageMap(Rect rect, IGridSpace<TPoint> grid, Map<TPoint> map)
		{
			this.rect = rect;
			this.map = map;
			List<Vector2> centres = grid.Select(p => map[p]).ToList();
			if (centres.Count == 0)
				return;
			min = new Vector2(centres.Min(c => c.x), centres.Min(c => c.y));
			size = new Vector2(centres.Max(c => c.x), centres.Max(c => c.y)) - min;
		}

		public Vector2 this[TPoint point]
		{
			get
			{
				Vector2 v = map[point] - min;
				return new Vector2(rect.x + Part(v.x, size.x) * rect.width, rect.y + Part(v.y, size.y) * rect.height);
			}
		}

		/// <summary>A single line of centres falls in the middle.</summary>
		static float Part(float d, float length)
		{
			return length > 0 ? d / length : 0.5f;
		}
	}
}
