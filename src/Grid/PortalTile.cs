/*
 * Portal tile that moves the line's position to the other tile sharing its value.
 */
namespace Grid
{
	public class PortalTile : GridTile
	{
		public PortalTile(int val) 
		{
			startable = false;
			mustwalk = true;
			this.value = val;
			cantStartText = "Can't start on a portal tile";
		}
		
		public override LineState OnEnter(LineState currState)
		{
			GameGridLogic p = GameGridLogic.GetInstance();
			if(p != null)
			{
				GridTile[] tiles = p.GetTiles ();
				foreach(GridTile g in tiles)
				{
					// != compares references because GridVector defines no == operator, so only
					// this tile's own Position object is skipped. The first match wins; with no
					// match, pos is left as is.
					if(g.value == value && g.Position != Position)
					{
						currState.pos = g.Position;
						return currState;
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
		/// Enterable skips OnEnter, so a check never teleports.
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
