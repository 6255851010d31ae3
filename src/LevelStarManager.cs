/*
 * Colours three star sprites to show a level's score: a score of 0 greys all three, and a score of
 * n lights the first n.
 */
using UnityEngine;

public class LevelStarManager : MonoBehaviour {

    public UI2DSprite star1, star2, star3;
    Color starActiveColor = new Color32(255,221,0, 255);
    Color starDeactiveColor = new Color32(102,100,85, 255);

	// Use this for initialization
	private void Awake () {
        
	}

    /// <summary>
    /// Only 0 greys stars. A positive score only lights the first n, so stars beyond n keep their
    /// previous colour, and negative values change nothing.
    /// </summary>
    public void SetStars(int stars)
    {
        if(star1 == null || star2 == null || star3 == null)
            return;
        if(stars == 0)
        {
            star1.color = starDeactiveColor;
            star2.color = starDeactiveColor;
            star3.color = starDeactiveColor;
        }
        if (stars >= 1)
        {
            star1.color = starActiveColor;
        }
        if (stars >= 2)
        {
            star2.color = starActiveColor;
        }
        if (stars >= 3)
        {
            star3.color = starActiveColor;
        }
    }
}
