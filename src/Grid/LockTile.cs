/*
 * Lock tile that blocks entry until a ButtonTile calls Unlock; the static LockId takes the value
 * of each newly constructed LockTile, which is how buttons find locks.
 */
using UnityEngine;

namespace Grid
{
	public class LockTile : GridTile
	{
		public static int LockId;
		public bool locked = true;
		
		public LockTile(int val) 
		{
			this.startable = false;
			this.value = val;
			LockTile.LockId = this.value;
			cantStartText = "Can't start on a locked tile";
		}
		
		public void Unlock()
		{
			// Unlock acts once. When the renderer and sprite manager exist, it swaps the tile's
			// sprite for the one with id 99 and sets its alpha to 0.5.
			if (locked) 
			{
				locked = false;
				//////////////
				//Visual stuff
				//////////////
				GameGridRenderer p = GameGridRenderer.GetInstance();
				if(p != null)
				{
					GameGridSpriteManager g = GameGridSpriteManager.GetInstance();
					if(g != null)
					{
						GameGridSprite s = g.GetSpritebyid (99);
						Gamelogic.Grids.TileSprite tile = p.GetTileSprite (Position.x, Position.y);
						tile.TileRenderer.sprite = s.sprite;
						Color c = tile.TileRenderer.color;
						c.a = 0.5f;
						tile.TileRenderer.color = c;
					}
				}
			}
		}
		
		public override LineState OnEnter(LineState currState)
		{
			if (locked) 
			{
				currState.dir = null;
			}
			return currState;
		}
		
		public override LineState OnLeave(LineState currState)
		{
			return currState;
		}
	}
}
