// Small working replacement for the Gamelogic Grids library's sprite cell, tile grid builders,
// grid behaviour and the algorithms the grid examples call. Designed from those callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Gamelogic.Grids.Examples;

namespace Gamelogic.Grids
{
	/// <summary>
	/// A cell shown by a SpriteRenderer on it or on a child: its colour (half way to white, or to
	/// black for a light colour, while highlighted), a sprite picked from frames, a turn about z.
	/// </summary>
	public class SpriteCell : TileCell
	{
		public Sprite[] frames = new Sprite[0];

		[SerializeField]
		Color color = Color.white;
		bool highlightOn;
		int frameIndex;

		SpriteRenderer Renderer { get { return GetComponentInChildren<SpriteRenderer>(); } }

		public bool HighlightOn
		{
			get { return highlightOn; }
			set
			{
				highlightOn = value;
				__UpdatePresentation(true);
			}
		}

		public int FrameIndex
		{
			get { return frameIndex; }
			set
			{
				frameIndex = value;
				__UpdatePresentation(true);
			}
		}

		public override Color Color
		{
			get { return color; }
			set
			{
				color = value;
				__UpdatePresentation(true);
			}
		}

		public override Vector2 Dimensions
		{
			get { return Renderer.sprite.bounds.size; }
		}

		public override void __UpdatePresentation(bool forceUpdate)
		{
			SpriteRenderer r = Renderer;
			if (frames.Length > 0)
				r.sprite = frames[frameIndex];
			if (!highlightOn)
				r.color = color;
			else
				r.color = Color.Lerp(color, color.r + color.g + color.b > 1.5f ? Color.black : Color.white, 0.5f);
		}

		public override void SetAngle(float angle)
		{
			Renderer.transform.SetLocalRotationZ(angle);
		}

		public override void AddAngle(float angle)
		{
			Renderer.transform.RotateAroundZ(angle);
		}
	}

	public abstract class TileGridBuilder : GLMonoBehaviour
	{
		public TileCell CellPrefab;
		public int Size;
	}

	/// <summary>
	/// Builds a grid of copies of the cell prefab under this object, in the chosen shape and size,
	/// centred in the screen and named by their points; then hands the grid and its map to the
	/// grid behaviour on this object and calls its InitGrid. Put the builder before the behaviour,
	/// so the grid is built before the behaviour starts.
	/// </summary>
	public abstract class TileGridBuilder<TPoint> : TileGridBuilder
	{
		protected abstract IGrid<TileCell, TPoint> MakeGrid();
		protected abstract Map<TPoint> MakeMap(Vector2 cellDimensions);

		public void Start()
		{
			IGrid<TileCell, TPoint> grid = MakeGrid();
			IMap3D<TPoint> map = MakeMap(CellPrefab.Dimensions)
				.AnchorCellMiddleCenter()
				.WithWindow(ExampleUtils.ScreenRect)
				.AlignMiddleCenter(grid)
				.To3DXY();
			foreach (TPoint point in grid)
			{
				TileCell cell = Instantiate(CellPrefab);
				cell.transform.parent = transform;
				cell.transform.localScale = Vector3.one;
				cell.transform.localPosition = map[point];
				cell.name = point.ToString();
				grid[point] = cell;
			}
			GridBehaviour<TPoint> behaviour = GetComponent<GridBehaviour<TPoint>>();
			if (behaviour == null)
				return;
			behaviour.Grid = grid;
			behaviour.Map = map;
			behaviour.InitGrid();
		}
	}

	public class PointyHexTileGridBuilder : TileGridBuilder<PointyHexPoint>
	{
		/// <summary>A hexagon of radius Size, or a rectangle of Size by Size.</summary>
		public enum Shape { Hexagon, Rectangle }
		public Shape GridShape;

		protected override IGrid<TileCell, PointyHexPoint> MakeGrid()
		{
			return GridShape == Shape.Hexagon ? PointyHexGrid<TileCell>.Hexagon(Size) : PointyHexGrid<TileCell>.Rectangle(Size, Size);
		}

		protected override Map<PointyHexPoint> MakeMap(Vector2 cellDimensions) { return new PointyHexMap(cellDimensions); }
	}

	public class FlatHexTileGridBuilder : TileGridBuilder<FlatHexPoint>
	{
		/// <summary>A hexagon of radius Size.</summary>
		protected override IGrid<TileCell, FlatHexPoint> MakeGrid()
		{
			return FlatHexGrid<TileCell>.Hexagon(Size);
		}

		protected override Map<FlatHexPoint> MakeMap(Vector2 cellDimensions) { return new FlatHexMap(cellDimensions); }
	}

	/// <summary>A script on a tile grid builder's object, given the grid the builder made.</summary>
	public class GridBehaviour<TPoint> : GLMonoBehaviour
	{
		public IGrid<TileCell, TPoint> Grid { get; internal set; }
		public IMap3D<TPoint> Map { get; internal set; }
		public TileGridBuilder GridBuilder { get { return GetComponent<TileGridBuilder>(); } }

		/// <summary>The point under the mouse, whether or not the grid holds it.</summary>
		public TPoint MousePosition
		{
			get { return Map[GridBuilderUtils.ScreenToWorld(gameObject, Input.mousePosition)]; }
		}

		public virtual void InitGrid() { }
	}

	public static class GridBuilderUtils
	{
		/// <summary>A screen point in the local space of the root.</summary>
		public static Vector3 ScreenToWorld(GameObject root, Vector3 screenPosition)
		{
			return root.transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(screenPosition));
		}
	}

	public static class Algorithms
	{
		/// <summary>
		/// Gives every point the aggregate of itself and its neighbours in the grid; all are
		/// worked out from the values before the call.
		/// </summary>
		public static void AggregateNeighborhood<TPoint>(IGrid<float, TPoint> grid, Func<TPoint, IEnumerable<TPoint>, float> aggregator)
		{
			IGrid<float, TPoint> next = grid.CloneStructure<float>();
			foreach (TPoint point in grid)
				next[point] = aggregator(point, grid.GetNeighbors(point).ToList());
			foreach (TPoint point in grid)
				grid[point] = next[point];
		}
	}

	public static class MazeExtensions
	{
		/// <summary>
		/// A random maze by Prim's algorithm. Points with X and Y even are rooms; a point with one
		/// odd coordinate is a door between the two rooms beside it along that coordinate; points
		/// with both odd are pillars. From a random room, a random door on the edge of the rooms
		/// reached so far is taken each step, and opened if it leads to a new room. Returns the
		/// walls: the pillars, the doors left shut, and doors without two rooms in the grid.
		/// </summary>
		public static IEnumerable<PointyHexPoint> GenerateMazeWalls<TCell>(this PointyHexGrid<TCell> grid)
		{
			List<PointyHexPoint> rooms = grid.Where(p => HexMath.Mod(p.X, 2) == 0 && HexMath.Mod(p.Y, 2) == 0).ToList();
			HashSet<PointyHexPoint> open = new HashSet<PointyHexPoint>();
			List<PointyHexPoint> edge = new List<PointyHexPoint>();
			if (rooms.Count > 0)
				Enter(grid, rooms[UnityEngine.Random.Range(0, rooms.Count)], open, edge);
			while (edge.Count > 0)
			{
				int i = UnityEngine.Random.Range(0, edge.Count);
				PointyHexPoint door = edge[i];
				edge[i] = edge[edge.Count - 1];
				edge.RemoveAt(edge.Count - 1);
				foreach (PointyHexPoint room in Beside(door))
					if (!open.Contains(room))
					{
						open.Add(door);
						Enter(grid, room, open, edge);
					}
			}
			return grid.Where(p => !open.Contains(p)).ToList();
		}

		static void Enter<TCell>(PointyHexGrid<TCell> grid, PointyHexPoint room, HashSet<PointyHexPoint> open, List<PointyHexPoint> edge)
		{
			open.Add(room);
			PointyHexPoint[] doors =
			{
				new PointyHexPoint(room.X + 1, room.Y), new PointyHexPoint(room.X - 1, room.Y),
				new PointyHexPoint(room.X, room.Y + 1), new PointyHexPoint(room.X, room.Y - 1)
			};
			foreach (PointyHexPoint door in doors)
				if (grid.Contains(door) && Beside(door).All(grid.Contains))
					edge.Add(door);
		}

		static PointyHexPoint[] Beside(PointyHexPoint door)
		{
			if (HexMath.Mod(door.X, 2) == 1)
				return new[] { new PointyHexPoint(door.X - 1, door.Y), new PointyHexPoint(door.X + 1, door.Y) };
			return new[] { new PointyHexPoint(door.X, door.Y - 1), new PointyHexPoint(door.X, door.Y + 1) };
		}
	}
}
