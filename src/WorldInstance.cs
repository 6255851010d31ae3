/*
 * Holds one world's list of level tiles and its locked or unlocked look on the select screen.
 * UpdateTiles sorts the tiles by level id and recomputes each state in that order, which matters
 * because each tile reads the state its predecessor has just saved. LockWorld shows the lock with
 * the star count from WorldManager.UnlockWorldStarCount, and ShowUnlockPopup opens the unlock menu
 * for this world.
 */
using UnityEngine;
using System.Collections.Generic;
using Gamelogic.Grids;

public class WorldInstance : MonoBehaviour {

    public int worldId;
    public GameObject goLock;

    public UILabel labelLock;
    public UILabel labelWorld;

    [HideInInspector]
    public List<LevelSelectTile> tiles = new List<LevelSelectTile>();

    public int SortByLevel(LevelSelectTile a, LevelSelectTile b)
    {
        return a.LevelID().CompareTo(b.LevelID());
    }

    //sort the list and update the tiles
    public void UpdateTiles()
    {
        tiles.Sort(SortByLevel);
        var gameStateManager = GameStateManager.GetInstance();
        if(gameStateManager != null)
        {
            //update the tiles
            for(int i = 0; i < tiles.Count; ++i)
            {
                tiles[i].SetTileState();
            }
        }
    }

    /// <summary>
    /// A linear search that returns the first tile with the id, or null. If ids are duplicated,
    /// only the first match is ever returned.
    /// </summary>
    public LevelSelectTile GetLevel(int id)
    {
        foreach(LevelSelectTile tile in tiles)
        {
            if(tile.LevelID() == id)
                return tile;
        }
        return null;
    }

	public void LockWorld()
	{
		if(goLock != null)
		{
			goLock.SetActive(true);
		}
		if(labelLock != null)
		{
            // Worlds count from 1, so world 4 reads index 3 and shows 140. Ids outside the array
            // leave the label unchanged.
            int starCountIndex = worldId - 1;
            if(starCountIndex >= 0 && starCountIndex < WorldManager.UnlockWorldStarCount.Length)
            {
                var starCount = WorldManager.UnlockWorldStarCount[starCountIndex];
                labelLock.text = starCount.ToString();
            }
		}
		if(labelWorld != null)
		{
			labelWorld.text = "World Locked";
		}
	}

	public void UnlockWorld()
	{
		if(goLock != null)
		{
			goLock.SetActive(false);
		}
		if(labelWorld != null)
		{
			labelWorld.text = "Select Level";
		}
	}

    public void ShowUnlockPopup()
    {
        var worldMenu = WorldUnlockMenuManager.GetInstance();
        if(worldMenu != null)
            worldMenu.ShowMenu(worldId);
    }

	private void SetAlpha(float value)
	{
		Transform backgroundImage = transform.Find("Background");
		if (backgroundImage != null) 
		{
			SpriteRenderer renderer = backgroundImage.GetComponent<SpriteRenderer>();
			if(renderer != null)
			{
				Color color = renderer.color;
				color.a = value;
				renderer.color = color;
			}
		}
	}
}
