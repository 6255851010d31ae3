/*
 * Runs one level's line-drawing game. SetLevelResource clears state, loads the level and records
 * its alive must-walk tiles, and SetStartPosition seeds the line. Each frame, UpdateLine turns a
 * pending direction into a walk that queues GridLine segments in mGridlines. UpdateDrawLines then
 * feeds the head of that queue to GameGridRenderer until it finishes animating. Once the queue
 * drains, UpdateGameState decides between carrying on, winning and losing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Grid
{
	public class GameGridLogic : MonoBehaviour
	{
		public GridData mGridData;
		/// <summary>
		/// Number of segments the current animation run spans. It is 1 after a start and the queue
		/// size after each move, and it is the divisor in GetAnimationSpeed.
		/// </summary>
		public static int mGridLinesLength;
		public static float mAnimationSpeed = 8f;
		public List<GridLine> mGridlines;

		/// <summary>
		/// Alive must-walk tiles captured at level load; the level is won once every one of them is
		/// dead.
		/// </summary>
		private List<GridTile> MustWalkTiles = new List<GridTile>();
		private Flags mInputDirection;
		private JsonResources mJsonResources;
		private LineResources mLineResources;
		private GameGridRenderer mGameGridRenderer;
		private GridVector mStartPosition;
		private LineState mCurrState;
		private bool mIsWalking;
		private bool mDoneWalking;

		public AnimationCurve mAnimationCurve;
		/// <summary>
		/// Segments finished since DrawLines last reset it; gives GetAnimationSpeed its position
		/// along the run.
		/// </summary>
		int mAnimationTileIndex;
		/// <summary>
		/// Passed to the renderer for the head segment: false for the first segment after
		/// DrawLines, and true for later ones and after a start.
		/// </summary>
		bool mOnEnter;

		public static GameGridLogic instance = null;

		public static GameGridLogic GetInstance()
		{			
			return instance;
		}

		public void Awake()
		{
			if (instance == null)
			{
				instance = this;
			}
		}

		public GridTile GetTile(int x, int y)
		{
			if (mGridData != null && mGridData.mTileData != null)
			{
				return mGridData.mTileData.GetTile(x, y);
			}

			return null;
		}

		public GridTile[] GetTiles()
		{
			if (mGridData != null && mGridData.mTileData != null)
			{
				return mGridData.mTileData.tiles;
			}

			return null;
		}

		/// <summary>
		/// Drops the tile data, so GetTile and GetTiles return null until a level is set, and
		/// replaces the state, queue and must-walk list with fresh objects.
		/// </summary>
		void Clear()
		{
			if (mGridData != null)
			{
				mGridData.mTileData = null;
			}

			mCurrState = null;
			mCurrState = new LineState();

			mGridlines = null;
			mGridlines = new List<GridLine>();

			MustWalkTiles = null;
			MustWalkTiles = new List<GridTile>();
		}

		// Set Level Data
		public void SetLevelResource(int world, int level)
		{
			Clear();

			GridResource griddata = mJsonResources.GetLevelData(world, level);

			mGridData = new GridData(griddata);
			// SetWinCondition reads the tile data through GetTiles, so it has to be assigned
			// before that call.
			mGridData.mTileData = griddata;

			SetWinCondition();
		}

		public int GetSpriteID(int x, int y)
		{
			GridTile tile = mGridData.mTileData.GetTile(x, y);
			return tile.value;
		}

		// Start Position
		public void SetStartPosition(int x, int y)
		{
			// The start tile is killed and given no enter or leave flag, so it is drawn as a bare
			// line end; its GridLine seeds the queue.
			mStartPosition	= new GridVector(x, y);
			mCurrState.pos	= new GridVector(x, y);

			// Mark start pos as used
			mGridData.KillTile(x, y);
			mGridData.SetLineEnterFlag(x, y, Flags.None);
			mGridData.SetLineLeaveFlag(x, y, Flags.None);
			GridLine gridLine = mGridData.GetGridLine(x, y);
			gridLine.x = x;
			gridLine.y = y;
			GameGridLogic.mAnimationSpeed = 4.0f;
			GameGridLogic.mGridLinesLength = 1;
							
			mOnEnter = true;

			mGridlines.Add(gridLine);
		}

		public GridVector GetCurrentPos()
		{
			if (mCurrState != null)
			{
				return mCurrState.pos;
			}

			return null;
		}

		public bool HasStartPosition()
		{
			if (mStartPosition != null)
			{
				return true;
			}

			return false;
		}

		void Start()
		{
			mGameGridRenderer = GetComponent<GameGridRenderer>();
			mJsonResources	  = GetComponent<JsonResources>();
			mLineResources	  = GetComponent<LineResources>();
		}

		void Update()
		{
			UpdateLine();
			UpdateDrawLines();
			UpdateGameState();
		}

		public void SetDirection(Flags direction)
		{
			mInputDirection = direction;
		}

		/// <summary>
		/// Walks in the input direction while the next tile is alive, one tile per pass. Each step
		/// asks the current tile's OnLeave, then the target's OnEnter; either may clear dir to
		/// stop, or change pos and dir. Example: at (2,3) going East, (3,3) gets an enter flag from
		/// (-1,0) and (2,3) a leave flag from (1,0).
		/// </summary>
		public void UpdateLine()
		{
			bool move = false;

			// One or more directions from input
			if (mInputDirection != Flags.None)
			{			
				mCurrState.dir = new GridVector(mInputDirection);

				GridVector vec = mCurrState.pos + mCurrState.dir;

				while (mGridData.IsTileAlive(vec))
				{
					GridTile oldTile = mGridData.mTileData.GetTile(mCurrState.pos);

					// Each tile checks if we can leave function
					if (oldTile != null)
					{
						mCurrState = oldTile.OnLeave(mCurrState);
					}

					// OnLeave refused the move, so nothing is flagged or killed for this step.
					if (mCurrState.dir == null)
					{
						break;
					}
					mGridData.SetLineEnterFlag(vec, (mCurrState.pos - vec).toFlag());


					GridTile newTile = mGridData.mTileData.GetTile(vec);

					// cache pos and direction
					GridVector cachedpos = mCurrState.pos;
					GridVector cachedDir = mCurrState.dir;

					// Each tile checks if we can enter function
					if (newTile != null)
					{
						mCurrState = newTile.OnEnter(mCurrState);
					}

					if (mCurrState.dir == null)
					{
						break;
					}

					mGridData.SetLineLeaveFlag(mCurrState.pos, (vec - mCurrState.pos).toFlag());


					// A bridge only dies once it has been crossed both horizontally and
					// vertically, so the line can pass over it a second time; other tiles die on
					// first entry.
					if (newTile.GetType() == typeof(BridgeTile))
					{
						BridgeTile bridgeTile = (BridgeTile) newTile;

						if (bridgeTile.traveledHorizontal && bridgeTile.traveledVertical)
						{
							mGridData.KillTile(vec);							
						}
					}
					else 
					{
						mGridData.KillTile(vec);
					}

					// OnEnter moved the position. The line is drawn from cachedpos one tile along
					// the new direction, with matching leave and enter flags, instead of onto vec.
					if (mCurrState.pos != cachedpos)
					{
						if(oldTile.GetType() == typeof(BridgeTile))
						{
							BridgeTile bridgeTile = (BridgeTile) oldTile;

							if (bridgeTile.traveledHorizontal && bridgeTile.traveledVertical)
							{
								mGridData.KillTile(cachedpos);
							}


							// Turning corner on bridge

							GridLine gridline = mGridData.GetGridLine(cachedpos);

							// The sprite follows the direction held before OnEnter: horizontal
							// travel picks the horizontal bridge with drawOnLeave set, and
							// vertical travel the vertical one without it.
							if (Mathf.Abs(cachedDir.x) > 0)
							{
								gridline.mSprite = mLineResources.GetSpecial(LineResources.SPECIAL_TYPE.horizontalbridge);
								gridline.drawOnLeave = true;
							}
							else
							{
								gridline.mSprite = mLineResources.GetSpecial(LineResources.SPECIAL_TYPE.verticalbridge);
								gridline.drawOnLeave = false;
							}

							if (gridline != null)
							{
								mGridlines.Add(gridline);
							}
						}
						else
						{
							mGridData.KillTile(cachedpos);

							GridLine gridline = mGridData.GetGridLine(cachedpos);
							if (gridline != null)
							{
								mGridlines.Add(gridline);
							}
						}

						mGridData.KillTile(mCurrState.pos);
						mGridData.SetLineLeaveFlag(cachedpos, mCurrState.dir.toFlag());

						GridVector vectorDirReverse = new GridVector(-mCurrState.dir.x, -mCurrState.dir.y);
						mGridData.SetLineEnterFlag(cachedpos + mCurrState.dir, vectorDirReverse.toFlag());

						GridLine gridLine = mGridData.GetGridLine(cachedpos + mCurrState.dir);

						// Add new point to line
						if (gridLine != null)
						{
							mGridlines.Add(gridLine);
						}
					} 
					else
					{
						GridLine gridline = mGridData.GetGridLine(mCurrState.pos);

						// Turning corner on bridge
						if (oldTile.GetType() == typeof(BridgeTile))
						{
							if (Mathf.Abs(cachedDir.x) > 0)
							{
								gridline.mSprite	 = mLineResources.GetSpecial(LineResources.SPECIAL_TYPE.horizontalbridge);
								gridline.drawOnLeave = true;
							}
							else
							{
								gridline.mSprite	 = mLineResources.GetSpecial(LineResources.SPECIAL_TYPE.verticalbridge);
								gridline.drawOnLeave = false;
							}
						}

						if (gridline != null)
						{
							mGridlines.Add(gridline);
						}

						mCurrState.pos = vec;
					}

					// The next target uses whatever position and direction the tile callbacks
					// left.
					vec = mCurrState.pos + mCurrState.dir;

					move = true;
				}


				// Final end point
				if (move)
				{
					// The tile the walk stopped on is queued once more. On a bridge its sprite
					// follows the final direction: vertical gives the vertical bridge, horizontal
					// the halfway horizontal sprite.
					GridLine gridline = mGridData.GetGridLine(mCurrState.pos.x, mCurrState.pos.y);
					GridTile finalTile = mGridData.mTileData.GetTile(mCurrState.pos);

					if (finalTile.GetType() == typeof(BridgeTile))
					{
						if (mCurrState.dir != null)
						{
							if (Mathf.Abs(mCurrState.dir.y) > 0)
							{
								gridline.mSprite = mLineResources.GetSpecial(LineResources.SPECIAL_TYPE.verticalbridge);
								gridline.drawOnLeave = false;
							}
							else
							{
								gridline.mSprite = mLineResources.GetSpecial(LineResources.SPECIAL_TYPE.horizontalbridgehalfway);
								gridline.drawOnLeave = true;
							}
						}
					}
					 
					if (gridline != null)
					{
						mGridlines.Add(gridline);
					}
				}



				// The direction is consumed even when no step was possible, so it is not retried
				// next frame.
				mInputDirection = Flags.None;
				
				GameGridLogic.mGridLinesLength = mGridlines.Count;

				mAnimationSpeed = 24;


				// Start Animation
				DrawLines();
			}
		}

		/// <summary>
		/// Returns the curve value at the run's progress, times mAnimationSpeed. Example: a run of
		/// 4 segments with 1 finished and tilePercentage 0.5 gives 0.25 + 0.125 + 0.01 = 0.385,
		/// clamped to 0..1, then curve(0.385) times the speed.
		/// </summary>
		public float GetAnimationSpeed(float tilePercentage) {

			// Evaluate animation curve
			float tileIndexPercentage = (float)mAnimationTileIndex / GameGridLogic.mGridLinesLength;

			tilePercentage = tilePercentage * (1.0f / GameGridLogic.mGridLinesLength);

			float evalTileIndex = Mathf.Clamp01(tileIndexPercentage + tilePercentage + 0.01f);

			return (mAnimationCurve.Evaluate(evalTileIndex)) * GameGridLogic.mAnimationSpeed;
		}

		/// <summary>
		/// Ignored while a previous run is still animating, so the counter and first-segment flag
		/// only reset between runs.
		/// </summary>
		void DrawLines()
		{
			if (mIsWalking == true)
				return;

			mOnEnter			= false;
			mAnimationTileIndex = 0;
		}

		/// <summary>
		/// Hands the head segment to the renderer each frame until it reports completion, then
		/// drops it and advances the counter; mIsWalking is set while anything is queued.
		/// </summary>
		public void UpdateDrawLines()
		{
			if (mGridlines == null)
				return;

			if (mGridlines.Count > 0)
			{
				mIsWalking = true;

				GridLine nextGridLine = mGridlines[0];

				// If player is on this gridline and it is done with animating (completed)
				if (mGameGridRenderer.UpdateLine(nextGridLine, mOnEnter))
				{
					mAnimationTileIndex++;

					// Remove completed animated tile and go on to next
					mGridlines.RemoveAt(0);

					mOnEnter = true;

					// Remove duplicats, if any
					for (int i = 0; i < mGridlines.Count; i++)
					{
						for (int j = i + 1; j < mGridlines.Count; j++)
						{
							// Segments with equal flags and coordinates count as duplicates, and
							// the earliest is kept. Example: queue A, B, A' where A' matches A
							// leaves A, B.
							if (mGridlines[i].mEnter	== mGridlines[j].mEnter && 
								mGridlines[i].mLeave	== mGridlines[j].mLeave && 
								mGridlines[i].x			== mGridlines[j].x	    &&
								mGridlines[i].y			== mGridlines[j].y)
							{
								// j-- makes the next pass re-check the element that shifted into
								// index j.
								mGridlines.RemoveAt(j--);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// mDoneWalking is a one-shot: it is set in the frame the queue empties after a run, and
		/// cleared by the end of this call.
		/// </summary>
		void UpdateGameState()
		{		
			if (mIsWalking == true && mGridlines.Count == 0)
			{
				mDoneWalking = true;
				mIsWalking = false;
			}

			if (mDoneWalking == true)
			{
				// CheckIfStuck returns true while some move is still possible, so win or loss is
				// only judged when none remains.
				if (CheckIfStuck() == false)
				{
					if (CheckIfWon())
					{
						// Win path: play the sound, keep the star count if it beats the saved
						// score, set the level text and show the menu; without a GameStateManager
						// only Show runs.
						WinMenuManager winMenuManager = WinMenuManager.GetInstance();
						if (winMenuManager)
						{
							GameStateManager gameStateManager = GameStateManager.GetInstance();
							if (gameStateManager != null)
							{
								AudioManager audioManager = AudioManager.GetInstance();
					            if (audioManager != null)
					            {
					            	audioManager.PlayWin();
					            }

								// save score
								SceneStarManager sceneStarManager = SceneStarManager.GetInstance();
								if (sceneStarManager != null)
								{
									gameStateManager.SetScoreIfImproved(sceneStarManager.GetStarCount());
								}

								// Visa winmenu
								winMenuManager.SetLevelText(gameStateManager.selectedLevelId);
							}
					
							winMenuManager.Show();
						}
					}
					else
					{
						ShowLoseCondition();
					}
				}

				mDoneWalking = false;
			}
		}

		/// <summary>
		/// Plays the kill animation on each must-walk tile still alive and turns on the reload
		/// button.
		/// </summary>
		void ShowLoseCondition()
		{
			// Seek and "defeat"
			foreach (var gridTile in MustWalkTiles)
			{
				if (gridTile.alive && gridTile.mustwalk)
				{
					GridVector gridVector = gridTile.Position;
					mGameGridRenderer.PlayTileKillAnimation(gridVector.x, gridVector.y);
				}
			}


			// Turn on reload button
			GameController gamecontroller = GameController.GetInstance();
			if (gamecontroller  != null)
			{
				gamecontroller.playReloadButton = true;
			}
		}

		void SetWinCondition()
		{
			GridTile[] tiles = GetTiles();

			foreach (var tile in tiles)
			{
				if (tile.alive && tile.mustwalk)
				{
					MustWalkTiles.Add(tile);
				}
			}
		}
		
		/// <summary>
		/// True when every tracked tile is dead; with no tracked tiles, 0 equals 0, so a level
		/// without must-walk tiles counts as won.
		/// </summary>
		bool CheckIfWon()
		{
			int count = 0;

			foreach (var gridTile in MustWalkTiles)
			{
				if (gridTile.alive == false && gridTile.mustwalk == true)
				{
					count++;
				}
			}

			if (count == MustWalkTiles.Count)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns true as soon as a main direction has an alive neighbour that Enterable accepts
		/// and the current tile's Leavable also accepts. lineState is the same object as
		/// mCurrState, so setting its dir changes the live state too.
		/// </summary>
		bool CheckIfStuck()
		{
			// * can not be used for reverse engine and to find a way around avoided tiles. * (elephant/cow/monkey/artistTile, crackedtile)
			if (mCurrState != null && mCurrState.pos != null)
			{
				GridVector currPos = mCurrState.pos;
				LineState lineState = mCurrState;
				lineState.pos = currPos;

				foreach (var dir in GridVector.MainDirections)
				{
					lineState.dir = dir;

					GridVector newPos = currPos + dir;

					if (mGridData.IsTileAlive(newPos))
					{
						GridTile newTile = mGridData.mTileData.GetTile(newPos);

						if (newTile != null)
						{
							lineState = newTile.Enterable(lineState);
							// A refused entry clears the direction; leaving is then not checked.
							if (lineState != null && lineState.dir != null)
							{
								GridTile oldTile = mGridData.mTileData.GetTile(currPos);
								if (oldTile != null)
								{
									lineState = oldTile.Leavable(lineState);
								
									if (lineState.dir != null)
									{
										return true;
									}
								}
							}
						}
					}

				}
			}

			// lose
			return false;
		}

		



	}
}
