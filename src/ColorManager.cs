/*
 * Holds colour sets configured in the inspector, one per world id, and finds them by worldId; the
 * first ColorManager to wake becomes the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable] 
public class ColorSet
{
	public int worldId;
	public Color mainBackgroundColor;
	public Color gridBackgroundColor;
	public Color ForegroundWallColor;
	public Color[] gridColors = null;
	public Color linecolor;
}

public class ColorManager : MonoBehaviour
{
	public List<ColorSet> ColorSets = new List<ColorSet>();
	
	public static ColorManager instance = null;

	private void Awake()
	{
		if (instance == null)
		{ 
			instance = this;
		}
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

	/// <summary>
	/// Always searches for worldId 1, whichever world is selected, and returns null if no set has
	/// that id.
	/// </summary>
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
}
