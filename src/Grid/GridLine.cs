/*
 * Per-cell record of the directions a line enters and leaves a cell, plus an optional sprite that
 * replaces the animation template's.
 */
using UnityEngine;

namespace Grid
{
	public class GridLine  
	{
		public Sprite mSprite;
		public Flags mEnter = Flags.None;
		public Flags mLeave = Flags.None;
		public int x;
		public int y;
		public bool drawOnLeave = false;
		
		public GridLine ()
		{
			
		}
		
		/// <summary>
		/// Copies only position and sprite; the enter and leave flags start as None.
		/// </summary>
		public GridLine(GridLine gridLine)
		{
			x = gridLine.x;
			y = gridLine.y;
			mSprite = gridLine.mSprite;
		}
		
		public void Enter(Flags flags)
		{
			mEnter = flags;
		}
		
		public void Leave(Flags flags)
		{
			mLeave = flags;
		}
		
		public bool Compare(Flags flags)
		{
			// True only when the combined enter and leave flags equal the given mask exactly.
			Flags a = mEnter | mLeave;
			if (a == flags) 
			{
				return true;			
			}
			return false;
		}
		
		public UIBasicSprite.FillDirection GetFillDirection()
		{
			return UIBasicSprite.FillDirection.Horizontal;
		}
		
		public bool InvertFill()
		{
			return false;
		}
		
	}
}
