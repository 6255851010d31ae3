/*
 * Turns arrow keys and left-mouse swipes into one Flags direction that persists until the next
 * input or Clear; Update refreshes it every frame and GetDirection reads it.
 */
using UnityEngine;

namespace Grid
{
	public class GridInput : MonoBehaviour 
	{
		
		private Vector3 mStartPos = Vector3.zero;
		private Flags mDirection;
		
		// Use this for initialization
		void Start () 
		{
		}
		
		public void Clear()
		{
			mStartPos = Vector3.zero;
			mDirection = Flags.None;
		}
		
		void Update()
		{
			UpdateDirection ();
		}

		public bool IsMouseDown()
		{
			return Input.GetMouseButtonDown (0);
		}

		public bool IsMouseUp()
		{
			return Input.GetMouseButtonUp (0);
		}

		public Flags GetDirection()
		{
			return mDirection;
		}

		public void UpdateDirection()
		{
			// If several keys are pressed in the same frame, the last one checked, Down, wins.
			if (Input.GetKeyDown (KeyCode.LeftArrow)) 
			{
				mDirection = Flags.West;
			}
			if (Input.GetKeyDown (KeyCode.UpArrow)) 
			{
				mDirection = Flags.North;
			}
			if (Input.GetKeyDown (KeyCode.RightArrow)) 
			{
				mDirection = Flags.East;
			}
			if (Input.GetKeyDown (KeyCode.DownArrow)) 
			{
				mDirection = Flags.South;
			}
			if (Input.GetMouseButtonDown (0)) 
			{
				mStartPos = Input.mousePosition;
			}
			if (Input.GetMouseButtonUp (0)) 
			{
				// A zero start position, as left by Clear, means no press was recorded, so the
				// release is ignored.
				if (mStartPos == Vector3.zero)
				return;
				
				Vector3 diff = Input.mousePosition - mStartPos;
				float dist = Vector3.Distance(Input.mousePosition, mStartPos);
				
				diff.Normalize();
				// Swipes close to a diagonal are ignored: (100, 100) normalizes to about (0.71,
				// 0.71), and both parts are under 0.75.
				if(
					(Mathf.Abs(diff.x) < 0.75) &&
					(Mathf.Abs(diff.y) < 0.75)
					)
				{
					//Line through the tile
					return;
				}
				
				GridVector vec = new GridVector(0,0);
				if (Mathf.Abs(diff.x) > Mathf.Abs(diff.y))
				{
					// Short swipes are dropped: a horizontal swipe must reach 10% of the screen
					// width, for example 108 pixels on a 1080-wide screen.
					if(dist < Screen.width * 0.1f) 
					{
						return;
					}
					if(diff.x > 0)
						vec.x = 1;
					else 
						vec.x = -1;
				}
				else
				{
					if(dist < Screen.height * 0.1f) 
					{
						return;
					}
					if(diff.y > 0)
						vec.y = 1;
					else 
						vec.y = -1;
				}

				mDirection = vec.toFlag();
			}
		}
	}
}
