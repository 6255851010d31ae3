/*
 * Implements a one-sided wall inside a grid cell: values 8 to 11 place the wall on the cell's up,
 * right, down or left edge. A move is stopped by setting the line direction to null, either when
 * entering through the walled edge or when leaving through it.
 */
using UnityEngine;
using Gamelogic.Grids;

namespace Grid
{
    public class ThinWallTile : GridTile
    {
		public enum ThinWallID
		{
			up = 8,
			right = 9,
			down = 10,
			left = 11
		}
		private ThinWallID thinWallID;

		public ThinWallTile(int val)
		{
			this.value = val;
			thinWallID = (ThinWallID)val;
		}
		
		public override LineState OnEnter(LineState currState)
		{
			// Moving right (x 1) enters through the left edge, so a left wall stops it; a dir.y of
			// 1 hits a down wall on entry, so y grows upward.
			if(currState.dir.x == 1 && thinWallID == ThinWallID.left)
			{
				currState.dir = null;
			}
			else if(currState.dir.x == -1 && thinWallID == ThinWallID.right)
			{
				currState.dir = null;
			}
			else if(currState.dir.y == 1 && thinWallID == ThinWallID.down)
			{
				currState.dir = null;
			}
			else if(currState.dir.y == -1 && thinWallID == ThinWallID.up)
			{
				currState.dir = null;
			}

			return currState;
		}

		public override LineState OnLeave(LineState currState)
		{
			// On leaving, the check is mirrored: moving left out of a left-walled cell stops.
			if(currState != null && currState.dir != null)
			{
				if(currState.dir.x == -1 && thinWallID == ThinWallID.left)
				{
					currState.dir = null;
				}
				else if(currState.dir.x == 1 && thinWallID == ThinWallID.right)
				{
					currState.dir = null;
				}
				else if(currState.dir.y == -1 && thinWallID == ThinWallID.down)
				{
					currState.dir = null;
				}
				else if(currState.dir.y == 1 && thinWallID == ThinWallID.up)
				{
					currState.dir = null;
				}
			}
			return currState;
		}
	}
}
