/*
 * Wall tile that blocks movement along one axis on both entering and leaving: value 23 blocks
 * vertical movement, and any other value blocks horizontal movement.
 */
using UnityEngine;

namespace Grid
{
	public class DoubleWallTile : GridTile
	{
		bool isHorizontal = true;
		public DoubleWallTile(int val) 
		{
			this.value = val;
			if (value == 23)
				isHorizontal = false;
			else
				isHorizontal = true;
			
		}
		
		public override LineState OnEnter(LineState currState)
		{
			// dir is dereferenced here, so it must not be null; movement along the open axis
			// passes unchanged.
			if(Mathf.Abs(currState.dir.x)>0 && isHorizontal)
			{
				currState.dir = null;
			}
			else if(Mathf.Abs(currState.dir.y)>0 && !isHorizontal)
			{
				currState.dir = null;	
			}
			return currState;
		}
		
		public override LineState OnLeave(LineState currState)
		{
			if(Mathf.Abs(currState.dir.x)>0 && isHorizontal)
			{
				currState.dir = null;
			}
			else if(Mathf.Abs(currState.dir.y)>0 && !isHorizontal)
			{
				currState.dir = null;	
			}
			return currState;
		}
	}
}
