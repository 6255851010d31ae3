// Small working replacement for the Gamelogic Grids library: the base behaviour, cells, transform
// helpers, grids, and the chain of maps between grid points and positions. Designed from the
// project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic
{
	public class GLMonoBehaviour : MonoBehaviour { }

	public static class TransformExtensions
	{
		public static void SetLocalRotationZ(this Transform transform, float angle)
		{
			Vector3 e = transform.localEulerAngles;
			transform.localRotation = Quaternion.Euler(e.x, e.y, angle);
		}

		public static void RotateAroundZ(this Transform transform, float angle)
		{
			transform.Rotate(0, 0, angle);
		}

		public static void DestroyChildren(this Transform transform)
		{
			foreach (Transform child in transform)
				UnityEngine.Object.Destroy(child.gameObject);
		}
	}
}

namespace Gamelogic.Grids.Internal
{
	/// <summary>Marks the library's internal namespace, which the cells name.</summary>
	internal static class Namespace { }
}

namespace Gamelogic.Grids
{
	public interface IGLScriptableObject { }

	/// <summary>A cell of a grid, shown by a prefab.</summary>
	public abstract class TileCell : GLMonoBehaviour
	{
		public abstract Color Color { get; set; }
		public abstract Vector2 Dimensions { get; }
		public abstract void __UpdatePresentation(bool forceUpdate);
		public abstract void SetAngle(float angle);
		public abstract void AddAngle(float angle);
	}

	public interface IGridSpace<TPoint> : IEnumerable<TPoint>
	{
		bool Contains(TPoint point);
	}

	public interface IGrid<TCell, TPoint> : IGridSpace<TPoint>
	{
		TCell this[TPoint point] { get; set; }
		IGrid<TNewCell, TPoint> CloneStructure<TNewCell>();
		IEnumerable<TPoint> GetNeighbors(TPoint point);
	}

	/// <summary>
	/// A set of points with a cell at each, and the offsets that make two points neighbours.
	/// </summary>
	public class PointGrid<TCell, TPoint> : IGrid<TCell, TPoint>
	{
		protected readonly List<TPoint> points;
		protected readonly Dictionary<TPoint, TCell> cells = new Dictionary<TPoint, TCell>();
		protected Func<TPoint, IEnumerable<TPoint>> neighbors;

		public PointGrid(IEnumerable<TPoint> points, Func<TPoint, IEnumerable<TPoint>> neighbors)
		{
			this.points = points.ToList();
			this.neighbors = neighbors;
			foreach (TPoint p in this.points)
				cells[p] = default(TCell);
		}

		public bool Contains(TPoint point) { return cells.ContainsKey(point); }

		public TCell this[TPoint point]
		{
			get { return cells[point]; }
			set
			{
				if (!cells.ContainsKey(point))
					throw new ArgumentOutOfRangeException("point", point + " is not in the grid");
				cells[point] = value;
			}
		}

		public IGrid<TNewCell, TPoint> CloneStructure<TNewCell>()
		{
			return new PointGrid<TNewCell, TPoint>(points, neighbors);
		}

		/// <summary>The neighbours of a point that lie in the grid.</summary>
		public IEnumerable<TPoint> GetNeighbors(TPoint point)
		{
			return neighbors(point).Where(Contains);
		}

		public IEnumerator<TPoint> GetEnumerator() { return points.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public struct RectPoint
	{
		public readonly int X, Y;

		public RectPoint(int x, int y) { X = x; Y = y; }

		public RectPoint BasePoint { get { return this; } }

		public static RectPoint operator +(RectPoint a, RectPoint b) { return new RectPoint(a.X + b.X, a.Y + b.Y); }

		public override string ToString() { return "(" + X + ", " + Y + ")"; }
	}

	public class RectGrid<TCell> : PointGrid<TCell, RectPoint>
	{
		static readonly RectPoint[] Main = { new RectPoint(1, 0), new RectPoint(0, 1), new RectPoint(-1, 0), new RectPoint(0, -1) };
		static readonly RectPoint[] Diagonals = { new RectPoint(1, 1), new RectPoint(-1, 1), new RectPoint(-1, -1), new RectPoint(1, -1) };

		RectGrid(IEnumerable<RectPoint> points) : base(points, p => Main.Select(d => p + d)) { }

		/// <summary>Points (x, y) with 0 &lt;= x &lt; width and 0 &lt;= y &lt; height, row by row from the bottom.</summary>
		public static RectGrid<TCell> Rectangle(int width, int height)
		{
			List<RectPoint> points = new List<RectPoint>();
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					points.Add(new RectPoint(x, y));
			return new RectGrid<TCell>(points);
		}

		public void SetNeighborsMainAndDiagonals()
		{
			neighbors = p => Main.Concat(Diagonals).Select(d => p + d);
		}
	}

	public interface IMap3D<TPoint>
	{
		Vector3 this[TPoint point] { get; }
		TPoint this[Vector3 position] { get; }
	}

	public interface IMap<TPoint>
	{
		Vector2 this[TPoint point] { get; }
		TPoint this[Vector2 position] { get; }
		IMap3D<TPoint> To3DXY();
	}

	/// <summary>
	/// Maps grid points to the centres of their cells and back, shifted by an offset. The builder
	/// calls return maps with a new offset.
	/// </summary>
	public abstract class Map<TPoint> : IMap<TPoint>
	{
		protected readonly Vector2 cellDimensions;
		Vector2 offset;
		Rect window;

		protected Map(Vector2 cellDimensions) { this.cellDimensions = cellDimensions; }

		protected abstract Vector2 CellCentre(TPoint point);
		protected abstract TPoint PointAt(Vector2 position);

		public Vector2 this[TPoint point] { get { return CellCentre(point) + offset; } }
		public TPoint this[Vector2 position] { get { return PointAt(position - offset); } }

		/// <summary>Positions already name the cells' centres.</summary>
		public Map<TPoint> AnchorCellMiddleCenter() { return this; }

		public Map<TPoint> WithWindow(Rect rect)
		{
			Map<TPoint> copy = (Map<TPoint>)MemberwiseClone();
			copy.window = rect;
			return copy;
		}

		/// <summary>Centres the cells of the grid in the window.</summary>
		public Map<TPoint> AlignMiddleCenter(IEnumerable<TPoint> grid)
		{
			List<Vector2> centres = grid.Select(CellCentre).ToList();
			if (centres.Count == 0)
				return this;
			float minX = centres.Min(c => c.x), maxX = centres.Max(c => c.x);
			float minY = centres.Min(c => c.y), maxY = centres.Max(c => c.y);
			Map<TPoint> copy = (Map<TPoint>)MemberwiseClone();
			copy.offset = window.center - new Vector2((minX + maxX) / 2, (minY + maxY) / 2);
			return copy;
		}

		public IMap3D<TPoint> To3DXY() { return new Map3DXY(this); }

		class Map3DXY : IMap3D<TPoint>
		{
			readonly Map<TPoint> map;

			public Map3DXY(Map<TPoint> map) { this.map = map; }

			public Vector3 this[TPoint point] { get { return map[point]; } }
			public TPoint this[Vector3 position] { get { return map[new Vector2(position.x, position.y)]; } }
		}
	}

	/// <summary>Cells of the given size side by side; a position belongs to the cell it falls in.</summary>
	public class RectMap : Map<RectPoint>
	{
		public RectMap(Vector2 cellDimensions) : base(cellDimensions) { }

		protected override Vector2 CellCentre(RectPoint p)
		{
			return new Vector2(p.X * cellDimensions.x, p.Y * cellDimensions.y);
		}

		protected override RectPoint PointAt(Vector2 v)
		{
			return new RectPoint(Mathf.RoundToInt(v.x / cellDimensions.x), Mathf.RoundToInt(v.y / cellDimensions.y));
		}
	}
}

namespace Gamelogic.Grids.Examples
{
	public static class ExampleUtils
	{
		/// <summary>The screen in world units, centred on the origin.</summary>
		public static Rect ScreenRect
		{
			get { return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height); }
		}

		public static readonly Color[] Colors =
		{
			new Color32(0x19, 0x2A, 0x3B, 0xFF), new Color32(0xE5, 0x3D, 0x2F, 0xFF), new Color32(0xF2, 0xA2, 0x1A, 0xFF),
			new Color32(0xF5, 0xE0, 0x53, 0xFF), new Color32(0x2E, 0x3F, 0x52, 0xFF), new Color32(0x4C, 0xB0, 0x5A, 0xFF),
			new Color32(0x2D, 0x8C, 0xC9, 0xFF), new Color32(0xE8, 0xEE, 0xF2, 0xFF), new Color32(0x8E, 0x4F, 0xB5, 0xFF),
			new Color32(0xC4, 0x6B, 0x2E, 0xFF), new Color32(0x6E, 0xC9, 0xC1, 0xFF), new Color32(0xD9, 0x5B, 0x9A, 0xFF)
		};

		/// <summary>Blends from one colour to the other as t goes from 0 to 1.</summary>
		public static Color Blend(float t, Color from, Color to)
		{
			return Color.Lerp(from, to, t);
		}
	}
}
