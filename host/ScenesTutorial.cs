// Scene Tutorial: a drawn level that the tutorial's thirteen texts walk through, one touch a step.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Makes a UI2DSprite with a blank sprite of the same name. Only the sprite component is
	/// enabled or disabled by shown; its game object stays active, so a hidden sprite is shown
	/// again by enabling the component.
	/// </summary>
	static UI2DSprite TutorialSprite(string name, Transform parent, bool shown)
	{
		UI2DSprite sprite = Make<UI2DSprite>(name, parent);
		sprite.sprite2D = Blank(name);
		sprite.enabled = shown;
		return sprite;
	}

	/// <summary>A star in the menu's count on its first frame, with its animation waiting to be enabled.</summary>
	static UI2DSprite MenuStar(string name, Transform parent)
	{
		UI2DSprite star = TutorialSprite(name, parent, true);
		UI2DSpriteAnimation animation = star.gameObject.AddComponent<UI2DSpriteAnimation>();
		animation.frames = new[] { Blank(name + "_0"), Blank(name + "_1"), Blank(name + "_2") };
		animation.loop = false;
		animation.enabled = false;
		// Overrides the sprite that TutorialSprite set, so the star shows its first animation
		// frame before the animation is enabled.
		star.sprite2D = animation.frames[0];
		return star;
	}

	/// <summary>
	/// The hand is enabled, so it is hidden only because its holder is inactive. Showing it means
	/// activating the holder, not enabling the sprite.
	/// </summary>
	static GameObject Swipe(string name, Transform parent)
	{
		GameObject swipe = Make(name, parent);
		TutorialSprite("hand", swipe.transform, true);
		swipe.SetActive(false);
		return swipe;
	}

	/// <summary>
	/// Builds the scene and fills each TutorialManager field with a new element under the UI root.
	/// </summary>
	static void Tutorial()
	{
		MainCamera();
		Transform ui = UIRoot();
		TutorialManager tutorial = Make<TutorialManager>("TutorialManager", ui);
		tutorial.lblBottom = Label("lblBottom", ui, "Touch the screen to begin.");
		// The start position and the five line images begin hidden, while the three game stars
		// begin shown.
		tutorial.imgStartPos = TutorialSprite("imgStartPos", ui, false);
		tutorial.imgLineOne = TutorialSprite("imgLineOne", ui, false);
		tutorial.imgLineTwo = TutorialSprite("imgLineTwo", ui, false);
		tutorial.imgLineThree = TutorialSprite("imgLineThree", ui, false);
		tutorial.imgLineFour = TutorialSprite("imgLineFour", ui, false);
		tutorial.imgLineFive = TutorialSprite("imgLineFive", ui, false);
		tutorial.goSwipeOne = Swipe("goSwipeOne", ui);
		tutorial.goSwipeTwo = Swipe("goSwipeTwo", ui);
		tutorial.imgMenuStarOne = MenuStar("imgMenuStarOne", ui);
		tutorial.imgMenuStarTwo = MenuStar("imgMenuStarTwo", ui);
		tutorial.imgMenuStarThree = MenuStar("imgMenuStarThree", ui);
		tutorial.imgGameStarOne = TutorialSprite("imgGameStarOne", ui, true);
		tutorial.imgGameStarTwo = TutorialSprite("imgGameStarTwo", ui, true);
		tutorial.imgGameStarThree = TutorialSprite("imgGameStarThree", ui, true);
	}
}
