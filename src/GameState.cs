/*
 * A singleton that survives scene loads, holds fallback world and level numbers, and destroys any
 * later duplicate object.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
	public static GameState gameState = null;

	public int world = 1;
	public int level = 18;

	public static GameState GetInstance()
	{
		return gameState;
	}

	private void Awake()
	{
		if (gameState == null)
		{
			DontDestroyOnLoad(gameObject);
			gameState = this;
		}
		else if (gameState != this)
		{
			Destroy(gameObject);
		}
 	}


	void Start ()
	{
	}

	void Update ()
	{
	}
}
