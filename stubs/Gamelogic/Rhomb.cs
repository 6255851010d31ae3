// Small working replacement for the Gamelogic Grids library's flat rhomb grid: each flat-topped
// hexagon split into three rhombs meeting at its centre, their shape builder, colouring and map.
// Designed from the grid examples that call them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic.Grids
{
	/// <summary>Rhomb I (0, 1 or 2) of the flat hexagon (X, Y); rhomb I is rhomb 0 turned -120 degrees I times.</summary>
	public struct FlatRhombPoint
	{
		public readonly int X, Y, I;

		public FlatRhombPoint(int x, int y, int i) { X = x; Y = y; I = i; }

		/// <summary>
		/// Twelve colours: I, plus three times a four-colouring of the hexagons by the parities
		/// of X and Y. Rhombs in one hexagon differ by I, rhombs across a side lie in neighbouring
		/// hexagons.
		/// </summary>
		public int GetColor12() { return I + 3 * (HexMath.Mod(X, 2) + 2 * HexMath.Mod(Y, 2)); }

		public override string ToString() { return "(" + X + ", " + Y + ", " + I + ")"; }
	}

	/// <summary>
	/// Rhomb geometry in a unit frame: rhomb 0 of hexagon (0, 0) has its corners at (0, 0),
	/// (1, √3), (2, 0) and (1, -√3), so three rhombs fill a hexagon of radius 2.
	/// </summary>
	internal static class RhombMath
	{
		internal static readonly float Root3 = (float)Math.Sqrt(3);

		static Vector2 Turn(Vector2 v, float degrees)
		{
			double a = degrees * Math.PI / 180;
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
		}

		static Vector2 HexCentre(int x, int y)
		{
			return new Vector2(3 * x, Root3 * (2 * y + x));
		}

		internal static Vector2 Centre(FlatRhombPoint p)
		{
			return HexCentre(p.X, p.Y) + Turn(new Vector2(1, 0), -120 * p.I);
		}

		/// <summary>The hexagon a position lies in, then the rhomb by the angle from its centre.</summary>
		internal static FlatRhombPoint At(Vector2 u)
		{
			float q = u.x / 3;
			int x, y;
			HexMath.Round(q, u.y / (2 * Root3) - q / 2, out x, out y);
			Vector2 d = u - HexCentre(x, y);
			double angle = Math.Atan2(d.y, d.x) * 180 / Math.PI;
			return new FlatRhombPoint(x, y, angle >= 60 ? 2 : angle < -60 ? 1 : 0);
		}

		/// <summary>The four rhombs across the sides: a step just past the middle of each side.</summary>
		internal static IEnumerable<FlatRhombPoint> Neighbors(FlatRhombPoint p)
		{
			Vector2 c = Centre(p);
			for (int sx = -1; sx <= 1; sx += 2)
				for (int sy = -1; sy <= 1; sy += 2)
					yield return At(c + Turn(new Vector2(sx * 0.5f, sy * Root3 / 2), -120 * p.I) * 1.2f);
		}
	}

	public class FlatRhombGrid<TCell> : PointGrid<TCell, FlatRhombPoint>
	{
		FlatRhombGrid(IEnumerable<FlatRhombPoint> points) : base(points, RhombMath.Neighbors) { }

		public static ShapeBuilder BeginShape() { return new ShapeBuilder(); }

		/// <summary>Gathers points shape by shape; EndShape makes the grid of them all.</summary>
		public class ShapeBuilder
		{
			readonly List<FlatRhombPoint> points = new List<FlatRhombPoint>();

			/// <summary>The three rhombs of each hexagon in a rectangle of width columns of height hexagons.</summary>
			public ShapeBuilder Rectangle(int width, int height)
			{
				foreach (FlatHexPoint hex in HexMath.Rectangle(width, height, (x, y) => new FlatHexPoint(x, y)))
					for (int i = 0; i < 3; i++)
						points.Add(new FlatRhombPoint(hex.X, hex.Y, i));
				return this;
			}

			public FlatRhombGrid<TCell> EndShape() { return new FlatRhombGrid<TCell>(points.Distinct()); }
		}
	}

	/// <summary>Rhombs whose rhomb 0 fills a box of the given width and height.</summary>
	public class FlatRhombMap : Map<FlatRhombPoint>
	{
		public FlatRhombMap(Vector2 cellDimensions) : base(cellDimensions) { }

		Vector2 Scale { get { return new Vector2(cellDimensions.x / 2, cellDimensions.y / (2 * RhombMath.Root3)); } }

		protected override Vector2 CellCentre(FlatRhombPoint p)
		{
			Vector2 u = RhombMath.Centre(p);
			return new Vector2(u.x * Scale.x, u.y * Scale.y);
		}

		protected override FlatRhombPoint PointAt(Vector2 v)
		{
			return RhombMath.At(new Vector2(v.x / Scale.x, v.y / Scale.y));
		}
	}
}
