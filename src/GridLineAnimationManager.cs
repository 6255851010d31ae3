/*
 * Singleton that collects the GridLineAnimation on each direct child at Start and finds one by
 * exact enter and leave flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridLineAnimationManager : MonoBehaviour 
{
	public static GridLineAnimationManager instance = null;
	[HideInInspector]
	public List<GridLineAnimation> gridLineAnimations = new List<GridLineAnimation>();
	
	public static GridLineAnimationManager GetInstance()
	{
		return instance;
	}
	public void Awake()
	{
		// Only the first instance to wake registers itself; later ones stay unregistered.
		if (instance == null) 
		{
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Only direct children are scanned, in hierarchy order, so the earliest matching child
		// wins in GetAnimation.
		foreach (Transform t in transform) 
		{
			GridLineAnimation a = t.GetComponent<GridLineAnimation>();
			gridLineAnimations.Add(a);
		}
	}
	
	public GridLineAnimation GetAnimation(Grid.Flags enter, Grid.Flags leave)
	{
		foreach(GridLineAnimation a  in gridLineAnimations)
		{
			if(a.mEnter == enter && a.mLeave == leave)
			{
				return a;
			}
		}
		return null;	
	}
}
