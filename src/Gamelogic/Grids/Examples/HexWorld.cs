using UnityEngine;
using Gamelogic.Grids;
// ReSharper disable once CheckNamespace

namespace Gamelogic.Grids.Examples
{
	/**
	This example shows how to create a relief map of hexagons
	using data (height) from a grayscale image. 
	
	The red channel of each pixel sets the vertical scale of the cell
	that maps onto it.
	
	This example demonstrates:
	
	- Using image maps to sample a texture per cell
	**/
	public class HexWorld : GridBehaviour<FlatHexPoint>
	{
		public Texture2D heightMap;
		
		/// <summary>
		/// Scales each cell vertically by the red channel of the height map pixel under it.
		/// </summary>
		public override void InitGrid()
		{
			Rect rect = new Rect(0, 0, heightMap.width, heightMap.height);
            // Maps grid points into the texture's pixel rectangle, using 80 by 69 as the hex cell
            // size.
            var imageMap = new ImageMap < FlatHexPoint >(rect, Grid, new FlatHexMap(new Vector2(80, 69)));

	        foreach (FlatHexPoint point in Grid) 
	        {
	            int x = Mathf.FloorToInt(imageMap[point].x);
				int y = Mathf.FloorToInt(imageMap[point].y);

				// Red runs from 0 to 1, so heights run from 0 to 4. For example, r = 0.5 gives a
				// scale of 2.
				float val = heightMap.GetPixel(x, y).r * 4;
				if (val <= 0) 
				{
					// A zero Y scale would collapse the cell, so black pixels get a thin 0.01
					// instead.
					val = 0.01f;
				}
				
				TileCell tileCell = Grid[point];

				// Cells missing from the grid are logged and skipped.
				if (tileCell == null)
				{
					Debug.LogWarning("block is null " + point);
					continue;
				}

				tileCell.transform.localScale = new Vector3(1, val, 1);
			}
		}
	}
}
