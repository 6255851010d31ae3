/*
 * Button tile whose entry unlocks every lock tile on the board, matched by the shared
 * LockTile.LockId value.
 */
namespace Grid
{
	public class ButtonTile : GridTile
	{
		public ButtonTile(int val) 
		{
			this.value = val;
			startable = false;
			cantStartText = "Can't start on a button tile";
		}
		
		public override LineState OnEnter(LineState currState)
		{
			GameGridLogic p = GameGridLogic.GetInstance();
			if(p != null)
			{
				GridTile[] tiles = p.GetTiles ();
				foreach(GridTile g in tiles)
				{
					if(g.value == LockTile.LockId)
					{
						LockTile l = (LockTile)g;
						l.Unlock();
					}
				}
			}
			return currState;
		}
		
		public override LineState OnLeave(LineState currState)
		{
			return currState;
		}

		/// <summary>
		/// Enterable returns the state without calling OnEnter, so checking whether the tile can be
		/// entered unlocks nothing.
		/// </summary>
		public override LineState Enterable(LineState currState)
		{
			return currState;
		}
		
		public override LineState Leavable(LineState currState)
		{
			return currState;
		}
	}
}
