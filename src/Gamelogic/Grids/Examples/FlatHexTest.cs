/*
 * Builds a hexagon-shaped flat hex grid of sprite cells under root and toggles the highlight of
 * whichever cell is clicked; one map both places the cells and converts the mouse position back
 * into a point.
 */
using UnityEngine;
using Gamelogic.Grids;
// ReSharper disable once CheckNamespace

namespace Gamelogic.Grids.Examples
{
	public class FlatHexTest : GLMonoBehaviour
	{
		public SpriteCell cellPrefab;
		
		public GameObject root;
		
		private readonly Vector2 HexDimensions = new Vector2(239, 206);
		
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
				Vector3 worldPos = GridBuilderUtils.ScreenToWorld(root, Input.mousePosition);
				// The map returns a point for any position, so clicks outside the hexagon are
				// filtered out by Contains.
				FlatHexPoint point = map[worldPos];
			
				if (grid.Contains(point))
				{
					grid[point].HighlightOn = !grid[point].HighlightOn;
				}
			}
		}
		
		private void BuildGrid()
		{
			// Clears any children already under root, so building again does not leave old cells
			// behind.
			root.transform.DestroyChildren();
			
			grid = FlatHexGrid<SpriteCell>.Hexagon(4);

			map = new FlatHexMap(HexDimensions)
				.AnchorCellMiddleCenter()
				.WithWindow(Examples.ExampleUtils.ScreenRect)
				.AlignMiddleCenter(grid)
				.To3DXY();
			
			foreach (FlatHexPoint point in grid)
			{
				SpriteCell cell = Instantiate(cellPrefab);
				
				Vector3 pos = map[point];
				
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
