/*
 * Holds a level's tile alive/dead map, a GridResource, together with one GridLine per cell in a
 * flat row-major array. Neighbour queries build eight-direction Flags masks, and the line setters
 * record each cell's enter and leave directions.
 */
using UnityEngine;

namespace Grid
{	
	public class GridData
	{
		public GridResource mTileData;
		public GridLine[] mGridLines;
		
		public GridData(GridResource levelResource)
		{
			Clear ();
			mTileData = levelResource;
			// The resource must be assigned before this line, since Width and Height return 0
			// while it is null.
			mGridLines = new GridLine[Width ()*Height()];
			for(int i = 0; i < (Width ()*Height ()); i++)
			{
				mGridLines[i] = new GridLine();
			}
		}
		
		public void Clear()
		{
			mTileData = null;
			mGridLines = null;
		}
		

		/// <summary>
		/// A bit is set for each of the eight neighbours that is alive; with outAlive, neighbours
		/// off the grid count too. Example: at (0, 0) with outAlive, the five neighbours with x or
		/// y below 0 are flagged.
		/// </summary>
		public Flags GetAliveFlags(int x, int y, bool outAlive = false)
		{
			GridVector pos = new GridVector (x, y);
			Flags flags = Flags.None;
			foreach (GridVector dir in GridVector.MainAndDiagonalDirections) 
			{
				GridVector d = pos + dir;
				if(outAlive)
				{
					if(d.x >= mTileData.width
						|| d.y >= mTileData.height
						|| d.x < 0
						|| d.y < 0)
					{
						flags |= dir.toFlag();
					}
				}
				if(IsTileAlive(d.x, d.y))
				{
					flags |= dir.toFlag();
				}
			}
			return flags;
		}
		
		public Flags GetDeathFlags(int x, int y, bool outAlive = false)
		{
			GridVector pos = new GridVector (x, y);
			Flags flags = Flags.None;
			foreach (GridVector dir in GridVector.MainAndDiagonalDirections) 
			{
				GridVector d = pos + dir;
				if(outAlive)
				{
					if(d.x >= mTileData.width
						|| d.y >= mTileData.height
						|| d.x < 0
						|| d.y < 0)
					{
						flags |= dir.toFlag();
					}
				}
				// Off-grid neighbours count as dead because IsTileAlive returns false outside the
				// grid.
				if(!IsTileAlive (d.x, d.y))
				{
					flags |= dir.toFlag();
				}
			}
			return flags;
		}
		
		public bool IsTileAlive(int x, int y)
		{
			if(x < 0 || y < 0) return false;
			if (x < mTileData.width && y < mTileData.height) {
				if(mTileData.IsAlive(x, y))
				{
					return true;
				}
			}
			return false;
		}
		
		public bool IsTileAlive(GridVector pos)
		{
			return IsTileAlive(pos.x, pos.y);
		}
		
		public void KillTile(GridVector pos)
		{
			KillTile(pos.x, pos.y);
		}

		public void KillTile(int x, int y)
		{
			if(x < 0 || y < 0) return;
			if (x < mTileData.width && y < mTileData.height) 
			{
				mTileData.SetAlive(x, y, false);
			}
		}
		
		public int Width()
		{
			if(mTileData != null)
			{
				return mTileData.width;
			}
			return 0;
		}
		
		public int Height()
		{
			if(mTileData != null)
			{
				return mTileData.height;
			}
			return 0;
		}
		
		public void SetLineEnterFlag(GridVector pos, Flags flag)
		{
			SetLineEnterFlag (pos.x, pos.y, flag);
		}
		
		public void SetLineEnterFlag(int x, int y, Flags flag)
		{
			if (x < mTileData.width && y < mTileData.height)
			{
				// Row-major index: on a 5-wide grid, (2, 3) maps to 3*5+2 = 17.
				mGridLines[(y*mTileData.width)+x].Enter (flag);
			}
		}
		
		public void SetLineLeaveFlag(GridVector pos, Flags flag)
		{
			SetLineLeaveFlag (pos.x, pos.y, flag);
		}
		
		public void SetLineLeaveFlag(int x, int y, Flags flag)
		{
			if (x < mTileData.width && y < mTileData.height) 
			{
				mGridLines[(y*mTileData.width)+x].Leave (flag);
			}
		}
		
		public GridLine GetGridLine(GridVector pos)
		{
			return GetGridLine (pos.x, pos.y);
		}
		
		public GridLine GetGridLine(int x, int y)
		{
			// Returns the stored GridLine itself, stamped with its coordinates, so changes made
			// through it persist; x or y beyond the size yields null.
			if (x < mTileData.width && y < mTileData.height) 
			{
				GridLine l = mGridLines[(y*mTileData.width)+x];
				l.x = x;
				l.y = y;
				return l;
			}
			return null;
		}

	}

}
