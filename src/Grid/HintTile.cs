/*
 * Hint tile with no movement rule: entering and leaving return the line state unchanged.
 */
namespace Grid
{
	public class HintTile : GridTile
	{
		public HintTile(int val) 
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
