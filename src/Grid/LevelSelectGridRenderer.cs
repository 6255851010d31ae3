/*
 * Builds the level-select screen as one tile grid per world root, laid out from each world's JSON
 * grid data. Start loads a GridData for every root. Initialize then scales each root to its grid
 * width and locks or unlocks it through WorldManager. For unlocked worlds it instantiates one tile
 * per cell: dead cells get a decoration sprite chosen from their death flags, and live cells get a
 * level number from the tile value. Clear destroys those tiles and reruns Initialize, and the
 * enable and disable methods toggle every BoxCollider under the built worlds.
 */
using UnityEngine;
using Gamelogic.Grids;
using System.Collections.Generic;

namespace Grid
{
	public class LevelSelectGridRenderer : Gamelogic.GLMonoBehaviour
	{
		/// <summary>
		/// The first instance to wake is kept; later ones never replace it.
		/// </summary>
		public static LevelSelectGridRenderer instance = null;
		
		
		public Gamelogic.Grids.LevelSelectTile cellPrefab;
		public GameObject sceneBackground;
		public float padding = 1.0f;
		
		private List<WorldInstance> worldInstances = new List<WorldInstance>();
		
		private Gamelogic.Grids.RectGrid<Gamelogic.Grids.LevelSelectTile> grid;
		private Gamelogic.Grids.IMap3D<Gamelogic.Grids.RectPoint> map;
		private JsonResources mJsonResources;
		private SpriteResources mSpriteResources;
		public GameObject[] roots;
		private GridData[] mGridDatas; 
		
		public static LevelSelectGridRenderer GetInstance()
		{
			return instance;
		}
		
		public void Awake()
		{
			if(instance == null)
			{
				instance = this;
			}
		}
		
		public void Start()
		{
			mJsonResources = GetComponent<JsonResources>();
			mSpriteResources = GetComponent<SpriteResources>();
			
			// Root i pairs with world number i+1 in the JSON resources but index i in mGridDatas,
			// so GetSpriteID takes the zero-based index.
			mGridDatas = new GridData[roots.Length];
			for(int i=0; i < roots.Length; i++)
			{
				GridResource res = mJsonResources.GetWorldData(i+1);
				mGridDatas[i] = new GridData(res);
				mGridDatas[i].mTileData = res;
			}
			
			Initialize();
		}
		
		// Sets the collider relative to the size of the sprite * the width.
		public void SetGridRootWidth(GameObject root, Vector2 spriteDimensions, int width, float gridpadding)
		{
			// Calculate the width.
			// We know how wide the widget should be. 
			// We know how wide the sprite is.
			// Calculate how wide the sprite should be to fit the grid within the specified.
			float widgetwidth = spriteDimensions.x * width;
			
			UIWidget widget = root.GetComponent<UIWidget>();
			// Scale fits the grid's sprite width into the widget: sprites 1 unit wide, grid width
			// 5 and widget width 400 give 400/5 = 80, then 88 after the 1.1 factor with padding 1.
			float spriteScale =  widget.localSize.x / widgetwidth;
			
			
			root.transform.localScale = new Vector3(spriteScale*1.1f, spriteScale*1.1f, 1.0f) * gridpadding;   
		}
		
		public void SetGridBackground(GameObject root, int width, int height, Color color)
		{
			// Set the background.
			Transform background = root.transform.Find("Background");
			
			if(background)
			{
				// Background size follows the root scale: width 5 at scale 88 gives 440, reduced
				// to 330 by the 0.75 factor.
				Vector3 backgroundsize = new Vector3(width * root.transform.localScale.x, height * root.transform.localScale.y);
				backgroundsize *= 0.75f;
				background.transform.localScale = backgroundsize;
				
				if(background)
				{
					background.localScale = backgroundsize;
				}
				
				SpriteRenderer spriteBackground = background.GetComponent<SpriteRenderer>();
				if(spriteBackground != null)
				{
					spriteBackground.color = color;
				}
			}
		}
		
		/// <summary>
		/// Only children with a LevelSelectTile are removed, so the Background child survives for
		/// SetGridBackground.
		/// </summary>
		public void Clear()
		{
			List<GameObject> children = new List<GameObject>();
			
			// Clear the current tiles; the Background child stays for SetGridBackground.
			foreach(GameObject root in roots)
			{
				foreach (Transform child in root.transform)
				{
					Gamelogic.Grids.LevelSelectTile tile = child.GetComponent<Gamelogic.Grids.LevelSelectTile>();
					if(tile != null)
					{
						children.Add(child.gameObject);
						// Each renderer registered with the color manager in Initialize is removed
						// here, keeping that list free of destroyed tiles.
						LevelSelectColorManager.instance.backgroundRenderers.Remove(tile.TileRenderer);
					}
				}
				// World tile lists and worldInstances are emptied before Initialize, which would
				// otherwise add every tile and world a second time.
				root.GetComponent<WorldInstance>().tiles.Clear();
			}
			children.ForEach(child => Destroy(child));
			// Initialize adds every world again.
			worldInstances.Clear();
			Initialize();
		}
		
		public int GetSpriteID(int world, int x, int y)
		{
			
			// The stored tile value doubles as the level number that Initialize passes to
			// SetLevel.
			GridTile tile = mGridDatas[world].mTileData.GetTile(x, y);
			return tile.value;
		}
		
		
		private void Initialize()
		{
			WorldManager manager = WorldManager.GetInstance();
			if(manager != null)
			{
				for(int i=0; i < roots.Length;i++)
				{
					WorldInstance wi = roots[i].GetComponent<WorldInstance>();
					
					
					GameObject rootObject = roots[i];
					// Width and height come from the world's JSON grid and drive root scale,
					// background size and the rectangle of cells.
					int gridWidth = mGridDatas[i].Width();
					int gridHeight =  mGridDatas[i].Height();
					
					
					SetGridRootWidth(rootObject, cellPrefab.Dimensions, gridWidth, padding);
					
					// Locked worlds get no tiles but still reach UpdateTiles and the
					// worldInstances list below.
					if(!manager.IsWorldUnlocked(i+1))
					{
						wi.LockWorld();
					}
					if(manager.IsWorldUnlocked(i+1))
					{
						wi.UnlockWorld();
						// The grid and map fields are rebuilt for each unlocked world, so after
						// the loop they hold only the last one built.
						grid = RectGrid<Gamelogic.Grids.LevelSelectTile>.Rectangle(gridWidth, gridHeight);
						grid.SetNeighborsMainAndDiagonals();
						
						LevelSelectColorManager cmanager = LevelSelectColorManager.instance;
						// Every world uses color set 1 for its grid background and the scene
						// background.
						ColorSet cset = cmanager.GetColorSet(1);
						
						SetGridBackground(rootObject, gridWidth, gridHeight, cset.gridBackgroundColor);
						
						if(sceneBackground)
						{
							SpriteRenderer sr = sceneBackground.GetComponent<SpriteRenderer>();
							if(sr != null)
							{
								sr.color = cset.mainBackgroundColor;
							}
						}
						
						
						// The map turns grid points into positions centered on the screen
						// rectangle, one cell dimension apart.
						map = new RectMap(cellPrefab.Dimensions)
							.WithWindow(Gamelogic.Grids.Examples.ExampleUtils.ScreenRect)
								.AlignMiddleCenter(grid)
								.To3DXY();
						
						foreach (var point in grid)
						{
							RectPoint P = point.BasePoint;
							
							// Create a tile/cell from a prefab.
							var cell = Instantiate(cellPrefab);
							
							SpriteResourceInstance sri = null;
							// Dead cells become decoration: their neighbors' death flags pick the
							// sprite from SpriteResources.
							if(!mGridDatas[i].IsTileAlive(P.X,P.Y))
							{
								// Retrieve dead flags.
								Flags f = mGridDatas[i].GetDeathFlags(P.X,P.Y, false);
								// Query for sprite resource using flags.
								sri = mSpriteResources.GetSprite(f);
							}
							
							var position = map[point];
							cell.Color = cset.mainBackgroundColor;
							
							// The parent is set before localPosition so the mapped position is
							// taken relative to the world root.
							cell.transform.parent = rootObject.transform;
							
							cell.transform.localPosition = position;
							
							// This function will decide if this is a sprite type grid tile or level tile.
							if(sri != null)
							{
								// Decoration cells show the chosen sprite at sorting order 0 with
								// a transparent background, no label and no stars, and are
								// slightly enlarged to 1.03.
								cell.TileRenderer.sprite = sri.mSprite;
								cell.TileRenderer.sortingOrder = 0;
								
								cmanager.backgroundRenderers.Add(cell.TileRenderer);
								
								cell.BackgroundColor = new Color32(0,0,0,0);
								cell.SetLabelState(false);
								cell.SetStarsState(false);
								
								cell.transform.localScale = Vector3.one;
								cell.transform.localScale *= 1.03f;
							}
							else
							{
								// Live cells carry a level and world number instead of a sprite;
								// only these are added to the world's tile list.
								cell.SetLevel(GetSpriteID(i,P.X,P.Y));
								cell.SetWorld(wi.worldId);
								
								// Hide the texture since are supposed to be referencing the sprite based on data id.
								cell.TileRenderer.sprite = null;
								
								cell.transform.localScale = Vector3.one;
								
								// Commit the new instance to the grid.
								if(wi)
								{
									wi.tiles.Add(cell);
								}
							}
							
							cell.name = point.ToString();
							
							grid[point] = cell;
						}
					}
					
					// UpdateTiles runs for every world, locked or not, after its tiles exist.
					wi.UpdateTiles();
					worldInstances.Add(wi);
				}
			}
		}
		
		/// <summary>
		/// Acts only on worlds built by Initialize; each BoxCollider under them is switched, so
		/// input on every level tile follows.
		/// </summary>
		public void EnableLevels()
		{
			foreach(WorldInstance wi in worldInstances)
			{
				BoxCollider[] cs = wi.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider c in cs)
				{
					c.enabled = true;
				}
			}
		}
		
		public void Disablelevels()
		{
			foreach(WorldInstance wi in worldInstances)
			{
				BoxCollider[] cs = wi.GetComponentsInChildren<BoxCollider>();
				foreach(BoxCollider c in cs)
				{
					c.enabled = false;
				}
			}
		}
		
		/// <summary>
		/// Linear search by worldId; returns null for an id no built world carries.
		/// </summary>
		public WorldInstance GetWorldInstance(int id)
		{
			foreach(WorldInstance wi in worldInstances)
			{
				if(wi.worldId == id)
				{
					return wi;
				}
			}
			
			return null;
		}
		
	}
}
