/*
 * Builds a 4 by 3 rectangle of flat rhomb cells under root, colors and rotates each one, and
 * toggles a cell's highlight on click by mapping the mouse position back to a grid point.
 */
using UnityEngine;
using Gamelogic.Grids;
// ReSharper disable once CheckNamespace

namespace Gamelogic.Grids.Examples
{
	public class FlatRhombTest : GLMonoBehaviour
	{
		public SpriteCell cellPrefab;
		
		public GameObject root;
		
		readonly Vector2 CellDimensions = new Vector2(350, 400);
		
		FlatRhombGrid<SpriteCell> grid;
		IMap3D<FlatRhombPoint> map;
		
		public void Start()
		{
			BuildGrid();
		}
		
		public void Update()
		{
			if (Input.GetMouseButtonDown(0))
			{
		
				Vector2 worldPos = (Vector2) GridBuilderUtils.ScreenToWorld(root, Input.mousePosition);
				FlatRhombPoint point = map[worldPos];
			
				if (grid.Contains(point))
				{
					grid[point].HighlightOn = !grid[point].HighlightOn;
				}
			}
		}
		
		private void BuildGrid()
		{
			grid = FlatRhombGrid<SpriteCell>.BeginShape()
				.Rectangle(4, 3)
				.EndShape();

			// The chain sizes the cells, anchors them on their centers, fits them to the screen
			// rect, centers the grid in it and lifts the 2D map into the XY plane.
			map = new FlatRhombMap(CellDimensions)
				.AnchorCellMiddleCenter()
				.WithWindow(Examples.ExampleUtils.ScreenRect)
				.AlignMiddleCenter(grid)
				.To3DXY();
			
			foreach (FlatRhombPoint point in grid)
			{
				SpriteCell cell = Instantiate(cellPrefab);
				
				Vector3 pos = map[point];
				
				cell.transform.parent = root.transform;
				cell.transform.localPosition = pos;
				cell.transform.localScale = Vector3.one;
				
				cell.Color = Examples.ExampleUtils.Colors[point.GetColor12()];
				cell.name = point.ToString();

			    cell.SetAngle(-120 * point.I);
				
				grid[point] = cell;
			}
		}
	}
}
