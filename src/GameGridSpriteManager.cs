/*
 * Keeps an inspector-filled list of tile sprite entries keyed by integer id, and exposes the first
 * awakened instance as a static singleton for lookups.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameGridSprite
{
	public Sprite sprite;
	public int id;
	public bool showbackground = true;
	public Color color = Color.clear;
}

public class GameGridSpriteManager : MonoBehaviour {

	public List<GameGridSprite> GameGridSprites = new List<GameGridSprite>();

	public static GameGridSpriteManager instance = null;

	public static GameGridSpriteManager GetInstance()
	{			
		return instance;
	}

	public void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	/// <summary>
	/// Scans the list and returns the first entry with a matching id, so later duplicates are
	/// ignored; an unknown id gives null.
	/// </summary>
	public GameGridSprite GetSpritebyid(int id)
	{
		foreach (var gameGridSprite in GameGridSprites)
		{
			if (gameGridSprite.id == id)
			{
				return gameGridSprite;
			}
		}

		return null;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
