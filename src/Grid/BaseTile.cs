/*
 * Plain tile with no rule of its own: entering and leaving pass the line state through unchanged.
 */
namespace Grid
{
	public class BaseTile : GridTile
	{
		public BaseTile(int val) 
		{
			this.value = val;
		}
		
		public override LineState OnEnter(LineState currState)
		{
			return currState;
		}
		
		public override LineState OnLeave(LineState currState)
		{
			return currState;
		}
	}
}
