/*
 * Pairs a grid position with a direction, both stored as GridVector.
 */
using UnityEngine;

namespace Grid
{
	public class LineState 
	{
		public GridVector pos;
		public GridVector dir;
	}
}
