/*
 * Decides whether a world is open from three things: the player's total stars cached at startup,
 * fixed per-world star thresholds, or a purchased world key.
 */
using UnityEngine;

public class WorldManager : MonoBehaviour {

	public static WorldManager _Instance = null;

    public static int[] UnlockWorldStarCount;
    public const int WorldAmount = 6;

    public int StarCount;

    public static WorldManager GetInstance()
    {
        return _Instance;
    }

	private void Awake()
	{
		if(_Instance == null)
		{
			_Instance = this;
		}

        InitializeVariables();
	}

    public void InitializeVariables()
    {
        // The index is the world minus one, so world 3 needs 85 stars. The array is static and
        // shared, and it stays unset until some instance runs Awake.
        UnlockWorldStarCount = new int[] {0, 40, 85, 140, 210, 290};
        var gameStateManager = GameStateManager.GetInstance();
        if(gameStateManager != null)
        {
            // Read once here, so later score changes count only after another InitializeVariables
            // call.
            StarCount = gameStateManager.GetTotalScore();
        }
    }

    /// <summary>
    /// For example, world 3 with 90 stars opens by stars, but with 60 stars it opens only if
    /// GameStateManager has a key for it. Worlds above 6 can open only by key.
    /// </summary>
    public bool IsWorldUnlocked(int world)
    {
        int current = StarCount;
        if(world <= 1)
        {
            return true;
        }
        else if(world > 1 && world <= WorldAmount && current >= UnlockWorldStarCount[world-1]) 
        {
            return true;
        }
        else
        {
            var gameStateManager = GameStateManager.GetInstance();
            if(gameStateManager != null)
            {
                if(gameStateManager.HasWorldKey(world))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
