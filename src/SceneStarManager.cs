/*
 * Records the order of stars collected in a scene and plays a bronze, silver and gold animation
 * for the first, second and third pick.
 */
using UnityEngine;
using System.Collections.Generic;

 public class SceneStarManager : MonoBehaviour 
{
	public static SceneStarManager instance = null;

	public enum StarType
	{
		Bronze = 26,
		Silver = 27,
		Gold = 28
	}

	List<StarType> collectedStars = new List<StarType>();

	public UI2DSpriteAnimation bronzeAnimation;
	public UI2DSpriteAnimation silverAnimation;
	public UI2DSpriteAnimation goldAnimation;

	private void Awake()
	{
		if (instance == null)
		{ 
			instance = this;
		}
	}

	public static SceneStarManager GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Which animation plays follows the count already collected, not starType, so Silver picked
	/// first still plays bronzeAnimation and returns false. Only the first three calls are
	/// recorded; later ones return false.
	/// </summary>
	public bool IsCorrectOrder(StarType starType)
	{
		bool correct = false;
		if (collectedStars.Count == 0)
		{
			collectedStars.Add(starType);
			bronzeAnimation.Play();
			
			if (starType == StarType.Bronze)
			{
				correct = true;
			}
		}
		else if (collectedStars.Count == 1)
		{
			collectedStars.Add(starType);
			silverAnimation.Play();
			
			if (starType == StarType.Silver)
			{
				correct = true;
			}
		}
		else if (collectedStars.Count == 2)
		{
			collectedStars.Add(starType);
			goldAnimation.Play();
			
			if (starType == StarType.Gold)
			{
				correct = true;
			}
		}
		
		return correct;
	}

	public int GetStarCount()
	{
		return collectedStars.Count;
	}

	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
