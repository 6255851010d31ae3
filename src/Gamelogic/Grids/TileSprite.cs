/*
 * Renders one grid cell: its tile and background colours go to child SpriteRenderers found by
 * name, and a line-drawing animation plays on child UI2DSprites. InitializeAnimation matches the
 * cell's GridLine enter and leave flags against a GridLineAnimationManager template, copies the
 * template's fill style onto the chosen renderer and resets the timer. The caller then polls
 * UpdateAnimation each frame until it returns true. mGridLineAnimation, mSprite and
 * mAnimationTimer carry state between the two calls, so InitializeAnimation must run first.
 */
using UnityEngine;
using Gamelogic.Grids.Internal;

namespace Gamelogic.Grids
{
	public class TileSprite  : TileCell, IGLScriptableObject
	{
		[SerializeField]
		private Color color;
		
		[SerializeField]
		private Color backgroundColor;
		public bool mAnimating;
		
		private GridLineAnimation mGridLineAnimation;
		private float mAnimationTimer = 0;
		private UI2DSprite mSprite;
		public float mFillAmount = 1.0f;
		public override Color Color 
		{
			get { return color; }
			set {
				color = value;
				__UpdatePresentation(true);
			}
		}
		
		public Color BackgroundColor 
		{
			get { return backgroundColor; }
			set {
				backgroundColor = value;
				TileBackgroundRenderer.color = backgroundColor;
				// Any TweenColor on the background renderer is re-based, so a later tween starts
				// from the new colour rather than the old one.
				TweenColor c = TileBackgroundRenderer.GetComponent<TweenColor>();
				if(c != null)
				{
					c.from = value;
				}
			}
		}
		public SpriteRenderer TileRenderer
		{
			get {
				// Each access searches the children by name, so the lookup is paid on every read;
				// the child must be named exactly TileRenderer.
				SpriteRenderer s = transform.Find("TileRenderer").GetComponent<SpriteRenderer>();
				
				if(s == null)
					Debug.LogError("The cell needs a child with a SpriteRenderer component attached");
				return s;
			}
		}
		
		public SpriteRenderer TileBackgroundRenderer
		{
			get {
				SpriteRenderer s = transform.Find("TileBackgroundRenderer").GetComponent<SpriteRenderer>();
				
				if(s == null)
					Debug.LogError("The cell needs a child with a SpriteRenderer component attached");
				return s;
			}
		}
		
		public UI2DSprite LineRendererOnEnter
		{
			get
			{
				UI2DSprite s = transform.Find("WalkerRenderer_OnEnter").GetComponent<UI2DSprite>();
				
				if(s == null)
					Debug.LogError("The cell needs a child with a UI2DSprite component attached");
				// Depth is reset to -1 on every read, which overwrites any depth set elsewhere.
				s.depth = -1;
				return s;
			}
		}
		
		public UI2DSprite LineRendererOnLeave
		{
			get
			{
				UI2DSprite s = transform.Find("WalkerRenderer_OnLeave").GetComponent<UI2DSprite>();
				
				if(s == null)
					Debug.LogError("The cell needs a child with a UI2DSprite component attached");
				s.depth = -1;
				return s;
			}
		}
		
		public override Vector2 Dimensions
		{
			get { return TileRenderer.sprite.bounds.size;}
		}

		public override void __UpdatePresentation(bool forceUpdate)
		{
			TileRenderer.color = color;	
		}
		
		public override void SetAngle(float angle)
		{
			TileRenderer.transform.SetLocalRotationZ(angle);
		}
		
		public override void AddAngle(float angle)
		{
			TileRenderer.transform.RotateAroundZ(angle);
		}
		
		public void InitializeAnimation(Grid.GridLine gridLine, bool onEnter = true)
		{
			if (onEnter) 
			{
				mSprite = LineRendererOnEnter;			
			}
			else 
			{
				mSprite = LineRendererOnLeave;
			}
			mSprite.color = Grid.GameGridRenderer.mLineColor;
			GridLineAnimationManager m = GridLineAnimationManager.GetInstance ();
			if (m != null) 
			{
				// Lookup is by exact enter and leave flags; with no manager or no matching
				// template nothing else changes, and mAnimating keeps its previous value.
				mGridLineAnimation = m.GetAnimation (gridLine.mEnter, gridLine.mLeave);
				if (mGridLineAnimation != null) 
				{
					//do animation
					mAnimating = true;
					mAnimationTimer = 0.0f;
					mFillAmount = 0.0f;
					// With drawOnLeave the leave renderer is used even when onEnter was requested,
					// and it takes the enter renderer's current colour.
					if(gridLine.drawOnLeave)
					{
						mSprite = LineRendererOnLeave;
						mSprite.color = LineRendererOnEnter.color;
					}
					UI2DSprite c = mGridLineAnimation.sprite;
					mSprite.fillDirection 	= c.fillDirection;
					mSprite.flip 			= c.flip;
					mSprite.type 			= c.type;
					mSprite.invert			= c.invert;
					
					
					if(gridLine.mSprite != null)
					{
						mSprite.sprite2D 		= gridLine.mSprite;						
					}else
					{
						mSprite.sprite2D		= c.sprite2D;
					}
					if(mGridLineAnimation.ScaleAlpha != null)
					{
						mSprite.alpha 			= mGridLineAnimation.ScaleAlpha.Evaluate(0);
					}
					// One named sprite is mirrored when the line enters from East and has no leave
					// direction.
					if(mSprite.sprite2D.name == "lines_13")
					{
						if(mGridLineAnimation.mEnter == Grid.Flags.East && mGridLineAnimation.mLeave == Grid.Flags.None)
						{
							mSprite.flip = UIBasicSprite.Flip.Horizontally;					
						}
					}

				}
			}
		}
		
		//Update return true when finished
		public bool UpdateAnimation()
		{
			if (mAnimating) 
			{
				if (mGridLineAnimation != null) 
				{
					// Fill shows the timer from before this frame's increment, so the curves are
					// sampled over 0..1. Example: with speed 2 at 60 fps the timer gains about
					// 0.033 per frame, ending after roughly 30 frames.
					mFillAmount = mAnimationTimer;
					mSprite.fillAmount 	= mFillAmount;
					if(mGridLineAnimation.ScaleAnimation != null)
					{
						float scale = mGridLineAnimation.ScaleAnimation.Evaluate(mAnimationTimer);
						mSprite.transform.localScale = Vector3.one * scale;
					}
					if(mGridLineAnimation.ScaleAlpha != null)
					{					
						float alpha = mGridLineAnimation.ScaleAlpha.Evaluate(mAnimationTimer);
						mSprite.alpha = alpha;
					}
					Grid.GameGridLogic gl = Grid.GameGridLogic.GetInstance();
					float speed = gl.GetAnimationSpeed(mAnimationTimer);
					mAnimationTimer += Time.deltaTime * speed;					
					// On finishing, scale, alpha and fill snap to full and mAnimating clears, so
					// this returns true only once per InitializeAnimation.
					if (mAnimationTimer > 1) 
					{
						mSprite.transform.localScale = Vector3.one;
						mSprite.alpha = 1;
						mSprite.fillAmount = 1;
						mAnimating = false;
						return true;
					}
				}
			}
			return false;
		}
	}
}
