/*
 * Bridge tile a line may cross once horizontally and once vertically, without turning on it; the
 * traveled flags persist on the instance.
 */
using UnityEngine;
namespace Grid
{
	public class BridgeTile : GridTile
	{
		public bool traveledHorizontal = false;
		public bool traveledVertical = false;
		GridVector enterDir;
		public BridgeTile(int val) 
		{
			startable = false;
			cantStartText = "Can't start on a bridge tile";
			mustwalk = false;
			this.value = val;
		}
		
		public override LineState OnEnter(LineState currState)
		{
				// Entry is allowed along an axis not yet crossed, and the entry direction is kept
				// so OnLeave can reject a turn.
				if(Mathf.Abs(currState.dir.x) == 1 && !traveledHorizontal)
				{
					enterDir = currState.dir;
					//allow entering horizontal
					return currState;
				}
				if (Mathf.Abs(currState.dir.y) == 1 && !traveledVertical)
				{
					//allow vertical enter
					enterDir = currState.dir;
					return currState;
				}
			
			currState.dir = null;
			return currState;
		}
		
		public override LineState OnLeave(LineState currState)
		{
			if(enterDir != null)
			{
				// Entering vertically and leaving horizontally, or the reverse, is a turn and is
				// rejected.
				if (Mathf.Abs(enterDir.y) > 0 && Mathf.Abs(currState.dir.x) > 0)
				{
					currState.dir = null; 
					return currState;
				}
				if (Mathf.Abs(enterDir.x) > 0 && Mathf.Abs(currState.dir.y) > 0)
				{
					currState.dir = null; 
					return currState;
				}
			}
			// Leaving marks the axis as used. Example: entering and leaving with (1, 0) sets
			// traveledHorizontal, so a later horizontal crossing fails while a vertical one still
			// passes.
			if (!traveledHorizontal) 
			{
				if (Mathf.Abs(currState.dir.x) > 0)
				{
					traveledHorizontal = true; 
					return currState;
				}
			}
			else if (Mathf.Abs(currState.dir.x) > 0)
			{
				currState.dir = null; 
				return currState;
			}
			if (!traveledVertical) 
			{
				if (Mathf.Abs(currState.dir.y) > 0)
				{
					traveledVertical = true; 
					return currState;
				}
			}
			else if (Mathf.Abs(currState.dir.y) > 0)
			{
				currState.dir = null; 
				return currState;
			}
			return currState;
		}
	}
}
