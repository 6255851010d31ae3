/*
 * Tints the level-select backgrounds, scrollbar and buttons from the scroll view's horizontal
 * position, blending between colour anchors spaced 1500 units apart. Awake builds the anchors and
 * gathers SpriteRenderers from the UI sprites. Update then recalculates the tint each frame. The
 * ColorSets lookups are separate from this tinting.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelSelectColorManager : MonoBehaviour
{
	public AnimationCurve animationCurve;

	public List<ColorSet> ColorSets = new List<ColorSet>();
	public List<SpriteRenderer> backgroundRenderers = new List<SpriteRenderer>();
	public List<UISprite> UIBackgroundSprites = new List<UISprite>();
	public UISprite scrollbar;
	public UISprite backbutton;
	public UISprite shopbutton;
	public UIScrollView scrollview;

	/// <summary>
	/// Anchors run from x 0 down to -7500. c tints the backgrounds and scrollbar, and c2 tints the
	/// back and shop buttons. Components are on a 0–255 scale and are divided by 255 after
	/// blending.
	/// </summary>
	private List<Poscol> Poscols = new List<Poscol>();
	public struct Poscol
	{
		public float x;
		public Color c;
		public Color c2;
	}


	public static LevelSelectColorManager instance = null;

	private void Awake()
	{
		foreach (UISprite uiSprite in UIBackgroundSprites)
		{
			SpriteRenderer sc = uiSprite.GetComponent<SpriteRenderer>();
			if (sc != null)
			{
				backgroundRenderers.Add(sc);
			}
		}

		if (instance == null)
		{ 
			instance = this;
		}

		Poscol poscol0 = new Poscol();
		poscol0.c = new Color(144, 220, 251);
		poscol0.c2 = new Color(255, 101, 135);
		poscol0.x = 0;
		Poscols.Add(poscol0);

		Poscol poscol1 = new Poscol();
		poscol1.c = new Color(255, 150, 150);
		poscol1.c2 = new Color(107, 255, 132 );
		poscol1.x = -1500;
		Poscols.Add(poscol1);
		
		Poscol poscol2 = new Poscol();
		poscol2.c = new Color(188, 181, 208);
		poscol2.c2 = new Color(255, 208, 91 );
		poscol2.x = -3000;
		Poscols.Add(poscol2);

		
		Poscol poscol3 = new Poscol();
		poscol3.c = new Color(142, 255, 158);
		poscol3.c2 = new Color(255, 135, 181 );
		poscol3.x = -4500;
		Poscols.Add(poscol3);

		Poscol poscol4 = new Poscol();
		poscol4.c = new Color(137, 233, 255);
		poscol4.c2 = new Color(255, 154, 118 );
		poscol4.x = -6000;
		Poscols.Add(poscol4);

		Poscol poscol5 = new Poscol();
		poscol5.c = new Color(242, 146, 167);
		poscol5.c2 = new Color(129, 255, 145 );
		poscol5.x = -7500;
		Poscols.Add(poscol5);
	}

	public ColorSet GetColorSet(int worldId)
	{
		foreach (ColorSet set in ColorSets)
		{
			if (set.worldId == worldId)
			{
				return set;
			}
		}

		return null;
	}

	public ColorSet GetCurrentWorldColorSet()
	{
		foreach (ColorSet set in ColorSets)
		{
			if (set.worldId == 1)
			{
				return set;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Returns the anchor with the smallest x that is still &gt;= x, the nearest one at or above
	/// it. For x = -2000, anchors 0 and -1500 give -2000 and -500, so -1500 wins. Falls back to
	/// Poscols[0] when none qualifies.
	/// </summary>
	public Poscol FindLeft(float x)
	{
		Poscol l = Poscols[0];
		float temp = float.MinValue;

		foreach (Poscol poscol in Poscols)
		{
			if (poscol.x >= x)
			{
				float newVal = x - poscol.x;
				if (newVal >= temp)
				{
					l = poscol;
					temp = newVal;
				}
			}
		}

		return l;
	}

	/// <summary>
	/// Returns the nearest anchor strictly below x, for example -3000 for -2000, or the last anchor
	/// when none is below.
	/// </summary>
	public Poscol FindRight(float x)
	{
		Poscol l = Poscols[Poscols.Count - 1];
		float temp = float.MaxValue;
		
		foreach (Poscol poscol in Poscols)
		{
			if (poscol.x < x)
			{
				float newVal = x - poscol.x;
				if (newVal < temp)
				{
					l = poscol;
					temp = newVal;
				}
			}
		}
		
		return l;
	}

	public void SetSceneColors()
	{
		if (scrollview != null)
		{
			float currentX = scrollview.transform.localPosition.x;
			
			Poscol left = FindLeft(currentX);
			Poscol right = FindRight(currentX);
	
			float calc = 1f / 1500;
			// C# % keeps the dividend's sign: -2000 % -1500 is -500, so the curve input is
			// 500/1500 ≈ 0.33. At an anchor such as -1500 the input is 0.
			float factor = animationCurve.Evaluate(calc * Mathf.Abs((currentX % -1500)));
			// Colours are rewritten only when the factor, rounded to thousandths, changes.
			currVal = Mathf.RoundToInt(factor * 1000);
			
			if (currVal != prevVal)
			{
				Color color = Color.Lerp(left.c, right.c, factor);
				Color color2 = Color.Lerp(left.c2, right.c2, factor);

				color = new Color(color.r / 255, color.g / 255, color.b /255, 1);
				foreach (SpriteRenderer sc in backgroundRenderers)
				{
					sc.color = color;
				}

				if (scrollbar != null)
				{
					scrollbar.color = color;
				}

				if (backbutton != null)
				{
					backbutton.color = new Color(color2.r / 255, color2.g / 255, color2.b /255, 1);
				}

				if (shopbutton != null)
				{
					shopbutton.color = new Color(color2.r / 255, color2.g / 255, color2.b /255, 1);
				}

				prevVal = currVal;
			}
		}
	}

	int currVal;
	int prevVal;
	public void Update()
	{
		SetSceneColors();
	}
}
