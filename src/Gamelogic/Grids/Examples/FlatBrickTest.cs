/*
 * Builds a 7 by 9 flat hex grid laid out with a brick map, with one sprite cell per point under
 * root, and toggles a cell's highlight when it is clicked. The map built in BuildGrid both places
 * the cells and, in reverse, turns a mouse position into a grid point, so Start must run first.
 */
using UnityEngine;
using Gamelogic.Grids;
// ReSharper disable once CheckNamespace

namespace Gamelogic.Grids.Examples
{
	public class FlatBrickTest : GLMonoBehaviour
	{
		public SpriteCell cellPrefab;
		
		public GameObject root;
		
		FlatHexGrid<SpriteCell> grid;
		IMap3D<FlatHexPoint> map;
		
		public void Start()
		{
			BuildGrid();
		}
		
		public void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
				Vector3 screenPos = Input.mousePosition;
				// The cast drops z, so the lookup uses only the XY plane the map was built on.
				Vector2 worldPos = (Vector2) GridBuilderUtils.ScreenToWorld(root, screenPos);
				
				FlatHexPoint point = map[worldPos];
			
				if (grid.Contains(point))
				{
					grid[point].HighlightOn = !grid[point].HighlightOn;
				}
			}
		}
		
		private void BuildGrid()
		{
			grid = FlatHexGrid<SpriteCell>.FatRectangle(7, 9);
			
			map = new FlatBrickMap(cellPrefab.Dimensions)
				.AnchorCellMiddleCenter()
				.WithWindow(Examples.ExampleUtils.ScreenRect)
				.AlignMiddleCenter(grid)
				.To3DXY();
			
			foreach (FlatHexPoint point in grid)
			{
				SpriteCell cell = Instantiate(cellPrefab);
				
				Vector2 pos = (Vector2) map[point];
				
				cell.transform.parent = root.transform;
				cell.transform.localScale = Vector3.one;
				cell.transform.localPosition = pos;
				
				cell.Color = Examples.ExampleUtils.Colors[point.GetColor3_7()];
				cell.name = point.ToString();
			
				grid[point] = cell;
			}
		}
	}
}
