/*
 * Integer grid coordinate or direction, with y pointing north, that converts to and from the eight
 * compass Flags. Equality compares coordinates, and toFlag relies on it to match the static
 * compass vectors.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Grid
{
	public class GridVector
	{
		public int x;
		public int y;
		
		public GridVector(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
		
		/// <summary>
		/// A flag that is not a single compass direction, such as None or a combination, leaves the
		/// vector at (0, 0). Flags.EastSouth pairs with SouthEast, and Flags.WestNorth with
		/// NorthWest.
		/// </summary>
		public GridVector(Flags flag)
		{
			if(flag == Flags.North)
			{
				Set (GridVector.North);
			}
			if(flag == Flags.NorthEast)
			{
				Set (GridVector.NorthEast);
			}
			if(flag == Flags.East)
			{
				Set (GridVector.East);
			}
			if(flag == Flags.EastSouth)
			{
				Set (GridVector.SouthEast);
			}
			if(flag == Flags.South)
			{
				Set (GridVector.South);
			}
			if(flag == Flags.SouthWest)
			{
				Set (GridVector.SouthWest);
			}
			if(flag == Flags.West)
			{
				Set (GridVector.West);
			}
			if(flag == Flags.WestNorth)
			{
				Set (GridVector.NorthWest);
			}
		}
		
		public void Set(GridVector p)
		{
			x = p.x;
			y = p.y;
		}
		
		/// <summary>
		/// Returns a new vector and leaves both operands unchanged, e.g. (0, 1) + (1, 0) = (1, 1).
		/// </summary>
		public static GridVector operator + (GridVector p1, GridVector p2)
		{
			return new GridVector(p1.x + p2.x, p1.y + p2.y);
		}
		
		public static GridVector operator - (GridVector p1, GridVector p2)
		{
			return new GridVector(p1.x - p2.x, p1.y - p2.y);
		}
		
		/// <summary>
		/// Only unit and diagonal offsets map to a flag; (0, 0) or (2, 0) give Flags.None.
		/// </summary>
		public Flags toFlag()
		{
			if(Equals (GridVector.North))
			{
				return Flags.North;
			}
			if(Equals (GridVector.NorthEast))
			{
				return Flags.NorthEast;
			}
			if(Equals (GridVector.East))
			{
				return Flags.East;
			}
			if(Equals (GridVector.SouthEast))
			{
				return Flags.EastSouth;
			}
			if(Equals (GridVector.South))
			{
				return Flags.South;
			}
			if(Equals (GridVector.SouthWest))
			{
				return Flags.SouthWest;
			}
			if(Equals (GridVector.West))
			{
				return Flags.West;
			}
			if(Equals (GridVector.NorthWest))
			{
				return Flags.WestNorth;
			}
			return Flags.None;
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			GridVector toCompare = obj as GridVector;
			if (toCompare == null)
				return false;
			return (x == toCompare.x) && (y == toCompare.y);
		}
		
		public static readonly GridVector North = new GridVector(0, 1);
		public static readonly GridVector East 	= new GridVector(1, 0);
		public static readonly GridVector South = new GridVector(0, -1);
		public static readonly GridVector West 	= new GridVector(-1, 0);
		/// <summary>
		/// Static initialisers run in textual order, so the diagonals must follow the four main
		/// directions they are built from.
		/// </summary>
		public static readonly GridVector NorthEast = North + East;
		public static readonly GridVector NorthWest = North + West;
		public static readonly GridVector SouthWest = South + West;
		public static readonly GridVector SouthEast = South + East;
		
		/// <summary>
		/// Listed counter-clockwise, starting from East.
		/// </summary>
		public static readonly List<GridVector> MainAndDiagonalDirections =
			new List<GridVector>() { East, NorthEast, North, NorthWest, West, SouthWest, South, SouthEast };
		
		public static readonly List<GridVector> MainDirections =
			new List<GridVector>() { East,  North, West, South };
	}
}
