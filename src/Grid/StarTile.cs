/*
 * Implements a star pickup tile in the play grid. It cannot be a starting tile, never blocks
 * movement, and maps its tile value onto a star type. On entry, while still collectable and a
 * SceneStarManager exists, it plays the star sound. If the star was taken in the right order, it
 * fades its own sprite; otherwise it makes every star tile of equal or lower value uncollectable
 * and fades each of those sprites. GetTileSprite finds the rendered sprite for this tile's
 * position through the grid renderer.
 */
using UnityEngine;
using Gamelogic.Grids;

namespace Grid
{
	public class StarTile : GridTile {
		
		public SceneStarManager.StarType starType;
		public bool collectable = true;
		
		public StarTile(int val)
		{
			// The tile value is also cast to the star type, so only values inside the StarType
			// range give a named star.
			this.startable = false;
			this.cantStartText = "Can't start on a star tile";
			this.value = val;
			starType = (SceneStarManager.StarType)this.value;
		}

		public override LineState Enterable(LineState currState)
		{
			// Returns the state unchanged, so a star never stops the line.
			return currState;
		}
		
		public override LineState OnEnter(LineState currState)
		{
			if(collectable)
			{
				SceneStarManager sceneStarManager = SceneStarManager.GetInstance();
				if(sceneStarManager)
				{
					AudioManager audioManager = AudioManager.GetInstance();
                    if(audioManager != null)
                    {
                        audioManager.PlayStar(this.value);
                    }
                    
                    // IsCorrectOrder decides whether the star counts; a correct pickup fades only
                    // this tile.
                    if(sceneStarManager.IsCorrectOrder(starType))
                    {
                        Gamelogic.Grids.TileSprite sprite = GetTileSprite();
                        TweenColor color = sprite.TileRenderer.GetComponent<TweenColor>();
                        if(color)
                        {
                            color.PlayForward();
                        }
                    }
                    else
                    {
                        GameGridLogic grid = GameGridLogic.GetInstance();
                        if(grid != null)
                        {
                            GridTile[] tiles = grid.GetTiles();
                            foreach(GridTile tile in tiles)
                            {
                                // Any tile valued from Bronze to Gold is cast to StarTile, so
                                // those values must only ever belong to star tiles; a wrong pickup
                                // of value v also disables every star valued at most v, this one
                                // included.
                                if(tile.value >= (int)SceneStarManager.StarType.Bronze && tile.value <= (int)SceneStarManager.StarType.Gold && tile.value <= this.value)
                                {
                                    StarTile star = (StarTile)tile;
                                    star.collectable = false;
                                    Gamelogic.Grids.TileSprite sprite = star.GetTileSprite();
                                    TweenColor color = sprite.TileRenderer.GetComponent<TweenColor>();
                                    if(color)
                                    {
                                        color.PlayForward();
                                    }
                                }
                            }
                        }
                    }   
				}
			}
			return currState;
		}
		
		public Gamelogic.Grids.TileSprite GetTileSprite()
		{
			// Returns null when either the grid renderer or the sprite manager singleton is
			// missing.
			GameGridRenderer renderer = GameGridRenderer.GetInstance();
			if(renderer != null)
			{
				GameGridSpriteManager spriteManager = GameGridSpriteManager.GetInstance();
				if(spriteManager != null)
				{
					return renderer.GetTileSprite(Position.x, Position.y);
				}
			}
			return null;
		}
		
		public override LineState OnLeave(LineState currState)
		{
			return currState;
		}
	}
}
