/*
 * Simulates gas spreading over a pointy hex grid. Each frame, mouse input first writes values into
 * a float grid that mirrors the cell grid. Every cell is then replaced by the average of itself
 * and its neighbors, and each cell's color is blended from its value. Start must run before Update
 * so the float grid exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Gamelogic.Grids;
// ReSharper disable once CheckNamespace

namespace Gamelogic.Grids.Examples
{
	/**
		This is the same diffusion example as the flat version, but with 
		hexagonal cells.
	
		This example demonstrates:
	
		- Using Hexagonal cells
		- Using the AggregateNeighborhood algorithm
	*/
	[AddComponentMenu("Gamelogic/Examples/Diffusion (Editor)")]
	public class DiffusionHex : GridBehaviour<PointyHexPoint>
	{
		Color offColor = Examples.ExampleUtils.Colors[4];
		Color onColor = Examples.ExampleUtils.Colors[7];
		
		IGrid<float, PointyHexPoint> gas;
		
		public void Start()
		{	
			gas = Grid.CloneStructure<float>();
			
			foreach (PointyHexPoint point in gas)
			{
				gas[point] = 0;
			}
		}
			
		private float CalculateAverage(PointyHexPoint point, IEnumerable<PointyHexPoint> neighbors)	
		{
			// Averages the cell with its neighbors: a cell at 2 with six neighbors at 0 gives 2 /
			// 7, about 0.29. Aggregate has no seed, so an empty neighbor list throws.
			float sum = neighbors.Select(x => gas[x]).Aggregate((p, q) => p + q) + gas[point];
			return sum / (neighbors.Count() + 1);
		}	

		public void Update()
		{
			ProcessInput();
		
			Algorithms.AggregateNeighborhood(gas, CalculateAverage);
			
			foreach (PointyHexPoint point in gas)
			{
				UpdateCell(point);
			}
		}
				
		private void ProcessInput()
		{
			if (Input.GetMouseButton(0))
			{
				PointyHexPoint point = MousePosition;
				
				if (Grid.Contains(point))
				{
					gas[point] = 2;	
				}
			}
			
			if (Input.GetMouseButton(1))
			{
				PointyHexPoint point = MousePosition;
				
				if (Grid.Contains(point))
				{
					gas[point] = 0;	
				}
			}
		}
		
		private void UpdateCell(PointyHexPoint point)
		{
			Color color = Examples.ExampleUtils.Blend(gas[point], offColor, onColor);
			
			Grid[point].Color = color;
		}
	}
}
