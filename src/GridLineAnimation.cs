/*
 * Line animation template keyed by enter and leave flags; TileSprite copies fill settings from its
 * cached UI2DSprite.
 */
using UnityEngine;

public class GridLineAnimation : MonoBehaviour 
{
	public Grid.Flags mEnter;
	public Grid.Flags mLeave;
	public AnimationCurve ScaleAnimation;
	public AnimationCurve ScaleAlpha;
	
	public float speed = 1.0f;
	[HideInInspector]
	public UI2DSprite sprite;
	
	public void Start()
	{
		sprite = GetComponent<UI2DSprite> ();
	}
}
