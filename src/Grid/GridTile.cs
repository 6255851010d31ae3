/*
 * Base class for board tiles, holding a tile's value, position and start rules, plus hooks that
 * transform a LineState as a line enters or leaves. Enterable and Leavable default to the real
 * hooks, so subclasses override them when a check must avoid side effects.
 */
using UnityEngine;

namespace Grid
{
	public abstract class GridTile
	{
		public int value;
		public GridVector Position;
		public bool alive 		= true;
		public bool startable 	= true;
		public bool mustwalk 	= true;
		public string cantStartText = "You can't start on this tile!";
		public void SetPosition(int x, int y)
		{
			Position = new GridVector(x, y);
		}

		public virtual LineState OnEnter(LineState currState)
		{
			return currState;
		}
		
		public virtual LineState Enterable(LineState currState)
		{
			return OnEnter (currState);
		}
		
		public virtual LineState OnLeave(LineState currState)
		{
			return currState;
		}
		
		public virtual LineState Leavable(LineState currState)
		{
			return OnLeave (currState);
		}
		
		
	}
}
