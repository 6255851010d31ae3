/*
 * Arrow tile that forces a line to travel in its arrow's direction and lets it leave no other way;
 * a rejected move is reported by setting the state's dir to null.
 */
namespace Grid
{
	public class ArrowTile : GridTile
	{
		public enum ArrowTileID
		{
			up 		= 6,
			down 	= 4,
			left 	= 5,
			right 	= 3
		}

		ArrowTileID arrowTileID;
		public GridVector dir = new GridVector(0, 0);

		public ArrowTile(int val) 
		{
			this.startable = false;
			this.cantStartText = "Can't start on a arrow tile";
			this.value = val;
			this.arrowTileID = (ArrowTileID)val;
		}
		
		public override LineState OnEnter(LineState currState)
		{
			// Entering head-on against the arrow is rejected, for example moving down (dir.y ==
			// -1) into an up arrow. Any other entry is turned to the arrow's direction, so
			// entering an up arrow while moving east leaves dir as (0, 1).
			if (arrowTileID == ArrowTileID.up && currState.dir.y == -1) 
			{
				currState.dir = null;
				return currState;
			}
			if (arrowTileID == ArrowTileID.down  && currState.dir.y == 1) 
			{
				currState.dir = null;
				return currState;
			}
			if (arrowTileID == ArrowTileID.left  && currState.dir.x == 1) 
			{
				currState.dir = null;
				return currState;
			}
			if (arrowTileID == ArrowTileID.right  && currState.dir.x == -1) 
			{
				currState.dir = null;
				return currState;
			}
			if (arrowTileID == ArrowTileID.up) 
			{
				currState.dir = new GridVector(0, 1);
			}
			if (arrowTileID == ArrowTileID.down) 
			{
				currState.dir = new GridVector(0, -1);
			}
			if (arrowTileID == ArrowTileID.left)  
			{
				currState.dir = new GridVector(-1, 0);
			}
			if (arrowTileID == ArrowTileID.right)
			{
				currState.dir = new GridVector(1, 0);
			}
			return currState;
			
		}
		
		public override LineState OnLeave(LineState currState)
		{
			// Leaving is allowed only from this tile's own position and only along the arrow;
			// anything else nulls dir.
			if(currState.pos.x == Position.x && currState.pos.y == Position.y)
			{			
				if (currState.dir != null)
				{
					if (arrowTileID == ArrowTileID.up && currState.dir.y == 1) 
					{
						return currState;
					}
					if (arrowTileID == ArrowTileID.down  && currState.dir.y == -1) 
					{
						return currState;
					}
					if (arrowTileID == ArrowTileID.left  && currState.dir.x == -1) 
					{
						return currState;
					}
					if (arrowTileID == ArrowTileID.right  && currState.dir.x == 1) 
					{
						return currState;
					}
				}
			}
			currState.dir = null;
			return currState;
		}
	}
}
