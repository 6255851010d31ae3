using UnityEngine;
using Gamelogic.Grids;
// ReSharper disable once CheckNamespace

namespace Gamelogic.Grids.Examples
{
	/**
		Prim's Algorithm is an algorithm for generating mazes.
	
		This example colors the cells of a hexagon-shaped grid with a 
		4-coloring, and then marks the generated maze walls.
		
		This example demonstrates:
	
		- using a 4-coloring of hexagon tiles
		- generating maze walls on a hexagonal grid
	
	*/
	[AddComponentMenu("Gamelogic/Examples/PrimsAlgorithmHex")]
	public class PrimsAlgorithmHex : GridBehaviour<PointyHexPoint>
	{
		/// <summary>
		/// Colours the cells with a 4-colouring, then draws maze walls over them.
		/// </summary>
		public override void InitGrid()
		{
			// GridBuilder must be a PointyHexTileGridBuilder for this cast to succeed. A
			// non-hexagon shape or an odd size logs an error and leaves the cells as built.
			if (((PointyHexTileGridBuilder) GridBuilder).GridShape != PointyHexTileGridBuilder.Shape.Hexagon)
			{
				Debug.LogError("Shape must be Hexagon");
				return;
				
			}
			
			if (GridBuilder.Size % 2 != 0)
			{
				Debug.LogError("The size must be even!");
				return;
			}
			
			
			foreach (PointyHexPoint point in Grid)
			{
				int color = point.GetColor2_4();
				
				((SpriteCell) Grid[point]).FrameIndex = color;
			}
			
			// This runs after colouring, so wall cells end on frame 0 whatever colour they had.
			foreach (PointyHexPoint point in ((PointyHexGrid<TileCell>) Grid).GenerateMazeWalls())
			{
				((SpriteCell) Grid[point]).FrameIndex = 0;
			}			
		}
		

	}
}
