/*
 * Builds the on-screen grid for a level and turns pointer input into moves. SetLevel loads the
 * level into GameGridLogic, and Initialize creates one TileSprite per cell, placed through map and
 * styled from death flags or GameGridSpriteManager entries. Each frame, Update routes input:
 * before a start, a press on a startable tile sets it; afterwards, swipes or clicks in line with
 * the current position become directions. GameGridLogic calls UpdateLine for each queued segment
 * and PlayTileKillAnimation on loss. The tile with sprite id 29 pulses as a hint once ShowHint
 * allows it.
 */
using System.Collections.Generic;
using Gamelogic;
using Gamelogic.Grids;
using Gamelogic.Grids.Examples;
using UnityEngine;

namespace Grid
{
	public class GameGridRenderer : GLMonoBehaviour
	{


		/// <summary>
		/// Template instantiated for each cell; its Dimensions size the map and the root scale.
		/// </summary>
		public TileSprite cellPrefab;

		/// <summary>
		/// Extra factor on the root scale computed in SetGridRootWidth.
		/// </summary>
		public float padding = 1f;
		// Set background 
		public GameObject gridBackground;
		public GameObject gridForeground;
		public GameObject sceneBackground;

		public GameObject root;

		public Camera mInputCam;

		RectGrid<TileSprite> grid;
		/// <summary>
		/// Maps grid points to local positions when placing tiles, and local input positions back
		/// to grid points.
		/// </summary>
		IMap3D<RectPoint> map;

		SpriteResources mSpriteResources;

		GameGridLogic mGameGridLogic;
		GridInput mGridInput;

		/// <summary>
		/// Line colour of the selected world, set in Initialize.
		/// </summary>
		public static Color mLineColor = Color.white;

		public static GameGridRenderer instance = null;

		// HINT
		public AnimationCurve HintCurve;
		public Color HintColor = Color.white;
		public void Start()
		{
			mSpriteResources = GetComponent<SpriteResources>();
			mGameGridLogic	 = GetComponent<GameGridLogic>();
			mGridInput		 = GetComponent<GridInput>();

			ResetHintTimer();
		}

		// NEEDS this, because of onclick on planets (planetscene directly after game reloaddata makes wrong startAlphas
		public TweenColor prevTweenState;

		/// <summary>
		/// Resets only when the state manager is marked dirty or force is set. It then restarts the
		/// hint clock from now, zeroes the reload count and hides hints again.
		/// </summary>
		public void ResetHintTimer(bool force = false)
		{
			GameStateManager gameStateManager = GameStateManager.GetInstance();
			if (gameStateManager != null)
			{
				if (gameStateManager.isDirty || force)
				{
					gameStateManager.isDirty = false;

					gameStateManager.hintTimer = Time.time;
					gameStateManager.reloadCounter = 0;

					this.ShowHints =  false;
				}
			}
		}

		public static GameGridRenderer GetInstance()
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

		// Public function for accessing start
		public void SetLevel(int world, int level)
		{
			// safety check
			if (mGameGridLogic == null) Start();

			// The level must be loaded first, because Initialize reads the new grid size and
			// tiles.
			mGameGridLogic.SetLevelResource(world, level);

			Initialize();
		}

		/// <summary>
		/// Scales root so the grid spans the widget's width. Example: cell width 1 and 6 columns
		/// give 6; a widget 600 wide gives 100, so the root scale is (100,100,1) times gridpadding.
		/// </summary>
		public void SetGridRootWidth(Vector2 spriteDimensions, int width, float gridpadding)
		{
			float gridActualWidth = spriteDimensions.x * width;

			UIWidget uiWidget = root.GetComponent<UIWidget>();
			float screenSize = uiWidget.localSize.x;

			float width_mul = screenSize / gridActualWidth;

			root.transform.localScale = new Vector3 (width_mul, width_mul, 1) * gridpadding;
		}

		public void SetGridBackground(int width, int height, Color color)
		{
			if (gridBackground)
			{
				// The background matches the grid's scaled size shrunk to 90%, and the foreground
				// takes the same scale.
				Vector3 bgScale = new Vector3(width * root.transform.localScale.x, height * root.transform.localScale.y);

				// padding
				bgScale *= 0.9f;

				gridBackground.transform.localScale = bgScale;

				// analogue to gridBackground
				gridForeground.transform.localScale = bgScale;

				SpriteRenderer spriteBackground = gridBackground.GetComponent<SpriteRenderer>();	
				if (spriteBackground != null)
				{
					spriteBackground.color = color;
				}
			}
		}

		/// <summary>
		/// Destroys every tile under root and rebuilds them from the current grid data.
		/// </summary>
		public void Clear()
		{
			var children = new List<GameObject>();
			foreach (Transform child in root.transform) children.Add(child.gameObject);
			children.ForEach(child => Destroy(child));

			Initialize();
		}

		private void Initialize()
		{
			HintTileSprite = null;

			int gridX = mGameGridLogic.mGridData.Width();
			int gridY = mGameGridLogic.mGridData.Height();
		
			// Create grid based on gridData
			grid = RectGrid<TileSprite>.Rectangle(gridX, gridY);

			grid.SetNeighborsMainAndDiagonals();


			ColorManager cm			= ColorManager.instance;
			// World 1 colours are used when no state manager exists.
			int world = 1;
			GameStateManager gameStateManager = GameStateManager.GetInstance();
			if (gameStateManager != null)
			{
				world = gameStateManager.selectedWorldId;
			}

			ColorSet colorSet		= cm.GetColorSet(world);
			mLineColor = colorSet.linecolor;

			SpriteRenderer spriteBackground = sceneBackground.GetComponent<SpriteRenderer>();
			if (spriteBackground != null)
			{
				spriteBackground.color = colorSet.mainBackgroundColor;
			}

			Color alternatingColor;
			// Only live tiles toggle between the two colours, so the checker pattern continues
			// across dead cells. Example: live, dead, live gives colour 2, none, colour 1.
			Color defaultColor1 = colorSet.gridColors[0];
			Color defaultColor2 = colorSet.gridColors[1];

			alternatingColor	= defaultColor1;

			// Create map and turn 2D grid into 3d
			map = new RectMap(cellPrefab.Dimensions)
					.WithWindow(ExampleUtils.ScreenRect)
					.AlignMiddleCenter(grid)
					.To3DXY();
	
			GameGridSpriteManager gameGridSpriteManager = GameGridSpriteManager.GetInstance();

			// Loop trough grid and create points and offsets etc.
			foreach(var p in grid)
			{
				var p2 = p.BasePoint;
				
				// Instantiate 2D sprite tiles
				TileSprite tileSprite = Instantiate(cellPrefab);

				SpriteResourceInstance spriteRInstance = null;

				// All dead tile sprites (dead tile contains outlines that is not part of the line)
				if (!mGameGridLogic.mGridData.IsTileAlive(p2.X, p2.Y))
				{
					// Cells already dead at load get an outline sprite chosen by their death
					// flags, drawn behind a transparent background.
					Flags deathFlag = mGameGridLogic.mGridData.GetDeathFlags(p2.X, p2.Y, false);
					spriteRInstance = mSpriteResources.GetSprite(deathFlag);
				}


				tileSprite.Color = colorSet.mainBackgroundColor;

				if (spriteRInstance != null)
				{
					tileSprite.TileRenderer.sprite = spriteRInstance.mSprite;

					tileSprite.TileRenderer.sortingOrder = -1;

					tileSprite.BackgroundColor = new Color32(255, 255, 255, 0);
						
				}
				// Obstacles and other sprites
				else
				{										
					// if hint tilesprite
					int id = mGameGridLogic.GetSpriteID(p2.X, p2.Y);
					// Remembers the hint tile; with several such ids, the last one visited wins.
					if (id == 29)
					{
						HintTileSprite = tileSprite;
					}

					// With a manager entry, its sprite replaces the prefab's, showbackground false
					// removes the background sprite, and any colour but clear tints the tile;
					// without an entry the foreground is emptied.
					GameGridSprite gameGridSprite = gameGridSpriteManager.GetSpritebyid(id);
					if (gameGridSprite != null)
					{
						if (gameGridSprite.sprite != null)
						{
							tileSprite.TileRenderer.sprite = gameGridSprite.sprite;
							tileSprite.TileRenderer.sortingOrder = -1;
						}

						if (gameGridSprite.showbackground == false)
						{
							tileSprite.TileBackgroundRenderer.sprite = null;
						}
						else
						{
							tileSprite.TileBackgroundRenderer.sortingOrder = -2;
						}

						if (gameGridSprite.color != Color.clear)
						{
							tileSprite.TileRenderer.color = gameGridSprite.color;
						}
					}
					else {

						tileSprite.TileRenderer.sprite = null;


					}

					if (alternatingColor.Equals(defaultColor1))
					{
						alternatingColor = defaultColor2;
					} else  {
						alternatingColor = defaultColor1;
					}

					tileSprite.BackgroundColor = alternatingColor;
				}
				

				// Tiles are parented to root at map positions and scaled to 1.03 of the prefab
				// size.
				Vector3 v = map[p];
				tileSprite.transform.parent			= root.transform;
				tileSprite.transform.localScale		= Vector3.one; 
				// padding
				tileSprite.transform.localScale		*= 1.03f;
				tileSprite.transform.localPosition	= v;
				tileSprite.name				        = p.ToString();

				
				// Stored so input, line animation and kill animation can find the sprite by point.
				grid[p] = tileSprite;
			}

			// SetGridBackground reads root's scale, so it must follow SetGridRootWidth.
			SetGridRootWidth(cellPrefab.Dimensions, gridX, padding);

			// set gridSprite
			SetGridBackground(gridX, gridY, colorSet.gridBackgroundColor);
		}

		/// <summary>
		/// Null for points outside the grid or cells without a sprite.
		/// </summary>
		public TileSprite GetTileSprite(int x, int y)
		{
			RectPoint p = new RectPoint(x, y);

			if (grid.Contains(p) && grid[p] != null)
			{
				return grid[p];
			}

			// N/A
			return null;
		}

		TileSprite HintTileSprite;
		float HintTimer;
		/// <summary>
		/// Finish callback registered by UpdateHintTile.
		/// </summary>
		public void OnFinishedHintTile()
		{
			if (HintTileSprite != null && HintTileSprite.TileBackgroundRenderer != null)
			{
				TweenColor tweenColor = HintTileSprite.TileBackgroundRenderer.GetComponent<TweenColor>();
				if (tweenColor != null)
				{			
					// The pulse ends on the colour the tile had before it.
					HintTileSprite.TileBackgroundRenderer.color = tweenColor.from;
				}
			}
		}
		/// <summary>
		/// Counts frame time and acts every 6 seconds, and only while no start position is set. The
		/// background then tweens from its current colour to HintColor and scales from 0.5 to 0.55
		/// over 0.66 seconds.
		/// </summary>
		public  void UpdateHintTile()
		{
			HintTimer += Time.deltaTime;

			if (HintTimer < 6f)
				return;

			HintTimer = 0;

			if (HintTileSprite != null && HintTileSprite.TileBackgroundRenderer != null)
			{
				if (mGameGridLogic.HasStartPosition() == false)
				{
					TweenColor tweenColor = HintTileSprite.TileBackgroundRenderer.GetComponent<TweenColor>();
					if (tweenColor != null)
					{			
						// Keeps a reference to the tween being replayed.
						prevTweenState = tweenColor;				

						tweenColor.from = HintTileSprite.TileBackgroundRenderer.color;
						tweenColor.to = HintColor;
						tweenColor.animationCurve = HintCurve;

						tweenColor.tweenFactor = 0.0f;
						tweenColor.duration = 0.66f;
						tweenColor.SetOnFinished(this.OnFinishedHintTile);

						tweenColor.PlayForward();
					}

					TweenScale tweenScale = HintTileSprite.TileBackgroundRenderer.GetComponent<TweenScale>();
					if (tweenScale != null)
					{						
						tweenScale.from = new Vector3(0.5f, 0.5f, 1f);
						tweenScale.to = new Vector3(0.55f, 0.55f, 1f);

						tweenScale.tweenFactor = 0.0f;
						tweenScale.duration = 0.66f;

						tweenScale.PlayForward();
					}
				}
			}
		}

		/// <summary>
		/// Once true, ShowHints stays true until ResetHintTimer clears it. World 1 levels up to 5
		/// need more than 1 reload or 5 seconds, and other world 1 levels more than 2 reloads or 30
		/// seconds. Worlds 2 and 3 need more than 2 reloads or 60 seconds, and later worlds more
		/// than 3 reloads or 120 seconds. Example: world 2 after 61 seconds shows hints. The
		/// manager's ShowHints false blocks them all.
		/// </summary>
		public bool ShowHint()
		{
			// show hint once
			if (ShowHints) return true;

			GameStateManager gameStateManager = GameStateManager.GetInstance();
			if (gameStateManager != null)
			{
				if (gameStateManager.ShowHints == false)
				{
					return false;
				}

				float ElapsedTime = Time.time - gameStateManager.hintTimer;

				// World1 1- 5
				// 80% are above 24s (minus reachhint)
				if (gameStateManager.selectedWorldId == 1)
				{
					if (gameStateManager.selectedLevelId <= 5)
					{	
						if (gameStateManager.reloadCounter > 1)
						{								
							ShowHints = true;
						}

						if (ElapsedTime > 5)
						{
							ShowHints = true;
						}
					}
					else
					{
						// 7-13 70% 33s
						if (gameStateManager.reloadCounter > 2)
						{								
							ShowHints = true;
						}

						if (ElapsedTime > 30)
						{
							ShowHints = true;
						}	
					}
				}
				// World2 101- 114
				// 60% avg 62s
				else if (gameStateManager.selectedWorldId > 1 && gameStateManager.selectedWorldId <= 3)
				{
					if (gameStateManager.reloadCounter > 2)
					{
						ShowHints = true;
					}

					if (ElapsedTime > 60)
					{
						ShowHints = true;
					}
				}
				// 201-218
				// 60% avg 95s
				// 301 -324
				// 60% avg 114s
				else
				{
					if (gameStateManager.reloadCounter > 3)
					{
						ShowHints = true;
					}

					if (ElapsedTime > 120)
					{
						ShowHints = true;
					}
				}
			}

			// ShowHints can only have become true above with a manager present, so
			// gameStateManager is set here.
			if (ShowHints)
			{
				float ElapsedTime2 = Time.time - gameStateManager.hintTimer;
				Debug.Log("{SHOWHINTS} is true after " + ElapsedTime2.ToString() + " seconds");
			}

			return ShowHints;
		}

		bool ShowHints = false;

		public void Update()
		{
			// The U key re-runs Start, refetching components and possibly resetting the hint
			// clock.
			if (Input.GetKeyDown(KeyCode.U))
			{
				Start();
			}

			HandleInput();

			if (ShowHint())
			{					
				UpdateHintTile();
			}
		}

		/// <summary>
		/// Nothing happens while a menu is visible. After a start, a direction from GridInput wins
		/// and is cleared, and with none a click is tried instead. Before a start, a press on an
		/// alive startable tile sets the start; on an alive must-walk tile that cannot start, it
		/// plays a sound and shows that tile's text.
		/// </summary>
		public void HandleInput()
		{
			if (GameController.isMenuVisible) return;

			// when the line has started The direction is only taken from input
			// Check if there's a startPosition, if so then we can pass direction to logic
			if (mGameGridLogic.HasStartPosition())
			{
				// Direction from input
				Flags direction = mGridInput.GetDirection();

				if (direction != Flags.None)
				{
					mGameGridLogic.SetDirection(direction);

					// Clears the input flags
					mGridInput.Clear();

					AudioManager audioManager = AudioManager.GetInstance();
			        if (audioManager != null)
			        {
			        	audioManager.PlayRandomSwipe();
			        }
				}
				else
				{
					ClickDirection();
				}
			}
			// To start a line we dont need the direction, we need the start position
			else if (mGridInput.IsMouseDown())
			{
				// World input
				Vector3 vInput = root.transform.InverseTransformPoint(mInputCam.ScreenToWorldPoint(Input.mousePosition));

				// to grid point
				RectPoint gridPoint = map[vInput];

				// The pointer can map to a point outside the grid.
				if (grid.Contains(gridPoint) && grid[gridPoint] != null)
				{
					GridTile gridTile = mGameGridLogic.GetTile(gridPoint.X, gridPoint.Y);
					if (gridTile != null)
					{
						if (gridTile.startable && gridTile.alive)
						{
							mGameGridLogic.SetStartPosition(gridPoint.X, gridPoint.Y);
							mGridInput.Clear();

							AudioManager audioManager = AudioManager.GetInstance();
					        if (audioManager != null)
					        {
					        	audioManager.PlayStartSwipe();
					        }
						}
						else if (gridTile.mustwalk && gridTile.alive)
						{
							// Play sound
							AudioManager audioManager = AudioManager.GetInstance();
					        if (audioManager != null)
					        {
					        	audioManager.PlayCantStartThere();
					        }

					        HintLabelManager hintLabelManager = HintLabelManager.GetInstance();
					        if (hintLabelManager != null)
					        {									
									hintLabelManager.SetText(gridTile.cantStartText);
									hintLabelManager.Play();								
					        }
						}
					}	
				}
			}
		}

		/// <summary>
		/// On release, the clicked tile must share the current row or column. Example: at (2,3),
		/// clicking (5,3) gives East, (2,1) gives South and (4,4) gives nothing.
		/// </summary>
		public void ClickDirection()
		{
			// World input
			if (mGridInput.IsMouseUp())
			{
				Vector3 vInput = root.transform.InverseTransformPoint(mInputCam.ScreenToWorldPoint(Input.mousePosition));

				// to grid point
				RectPoint gridPoint = map[vInput];

				if (grid.Contains(gridPoint) && grid[gridPoint] != null)
				{
					GridTile gridTile = mGameGridLogic.GetTile(gridPoint.X, gridPoint.Y);
					if (gridTile != null)
					{
						Flags dir = Flags.None;


						GridVector currPos = mGameGridLogic.GetCurrentPos();

						// ClickDirection in same x, to the left.
						if (currPos.y == gridTile.Position.y)
						{
							if (currPos.x > gridTile.Position.x)
							{
								dir = Flags.West;
							}

							if (currPos.x < gridTile.Position.x)
							{
								dir = Flags.East;
							}
						}

						else if (currPos.x == gridTile.Position.x)
						{
							if (currPos.y > gridTile.Position.y)
							{
								dir = Flags.South;
							}

							if (currPos.y < gridTile.Position.y)
							{
								dir = Flags.North;
							}
						}
						else
						{
							// Click direction on different tile than current position
						}


						if (dir != Flags.None)
						{
							mGameGridLogic.SetDirection(dir);

							AudioManager audioManager = AudioManager.GetInstance();
					        if (audioManager != null)
					        {
					        	audioManager.PlayRandomSwipe();
					        }
						}
					}
				}
			}
		}
		/// <summary>
		/// Starts the sprite's animation if it is idle and returns its completion. The caller
		/// removes the segment only on true, and a point outside the grid returns false.
		/// </summary>
		public bool UpdateLine(GridLine gridLine, bool onEnter = true)
		{

			RectPoint gridPoint = new RectPoint(gridLine.x, gridLine.y);

			if (grid.Contains(gridPoint) && grid[gridPoint] != null)
			{
				TileSprite gridSprite = grid[gridPoint];

				if (gridSprite.mAnimating == false)
				{
					gridSprite.InitializeAnimation(gridLine, onEnter);
				}

				return gridSprite.UpdateAnimation();
			}

			return false;
		}

		public void PlayTileKillAnimation(int x, int y)
		{
			RectPoint gridPoint = new RectPoint(x, y);
		
			if (grid.Contains(gridPoint) && grid[gridPoint] != null)
			{	
				TileSprite tilesprite = grid[gridPoint];

				if (tilesprite.TileBackgroundRenderer)
				{
					// BACKGROUND
					TweenColor tweencolor = tilesprite.TileBackgroundRenderer.GetComponent<TweenColor>();

					// The colour tween gets zero duration with to equal to from, so it changes
					// nothing visible. Its finish callbacks call the background's Enable and the
					// foreground's Disable; SetOnFinished replaces earlier callbacks and
					// AddOnFinished appends.
					if (tweencolor)
					{
						tweencolor.to = tweencolor.from;
						tweencolor.duration = 0;
						tweencolor.tweenFactor = 0;

						// Disables
						SpriteEnabler disableScript = tweencolor.GetComponent<SpriteEnabler>();
						if (disableScript != null)
						{
							tweencolor.SetOnFinished(disableScript.Enable);
						}

						disableScript = tilesprite.TileRenderer.GetComponent<SpriteEnabler>();
						if (disableScript != null)
						{
							tweencolor.AddOnFinished(disableScript.Disable);
						}

						tweencolor.PlayForward();
					}


					// Rotation
					TweenRotation tweenRotation = tilesprite.TileBackgroundRenderer.GetComponent<TweenRotation>();
					if (tweenRotation)
					{
						tweenRotation.PlayForward();
					}


					// FOREGROUND
					TweenRotation tweenRotation2 = tilesprite.TileRenderer.GetComponent<TweenRotation>();
					if (tweenRotation2)
					{
						// The foreground rotation copies the background's settings so both layers
						// turn together.
						tweenRotation2.from = tweenRotation.from;
						tweenRotation2.to = tweenRotation.to;
						tweenRotation2.duration = tweenRotation.duration;
						tweenRotation2.animationCurve = tweenRotation.animationCurve;
						tweenRotation2.ignoreTimeScale = tweenRotation.ignoreTimeScale;

						tweenRotation2.PlayForward();
					}
				}
			}
		}



		/// <summary>
		/// Plays the colour tween on the grid foreground, if it has one.
		/// </summary>
		public void PlayKillAnimation()
		{
			TweenColor tweenColor = gridForeground.GetComponent<TweenColor>();
			if (tweenColor != null)
			{
				tweenColor.PlayForward();
			}
		}
	}
}
