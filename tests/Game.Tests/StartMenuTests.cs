/*
 * Plays the Start scene and checks its menus, settings and tutorial. It covers the flash line
 * before Select, the options and store overlays that dim the screen and disable the menu buttons,
 * and hint, music and sound choices that persist into later plays. TutorialAfter replays the
 * tutorial with a given number of touches and keeps the printed output in a field for the label
 * checks. Lines and ShownLabel turn that output into label texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartMenuTests : GameTest
{
	/// <summary>
	/// The flash label shown on Play must be one of these lines.
	/// </summary>
	static readonly string[] FlashLines = {
		"You can disable in game hints through the options menu.",
		"A worm has no arms, legs or eyes",
		"There are approximately 2,700 different kinds of earthworms",
		"In one acre of land, there can be more than a million earthworms",
		"Charles Darwin spent 39 years studying earthworms",
		"Worms are cold-blooded animals",
		"Baby worms are not born. They hatch from cocoons smaller than a grain of rice",
		"Worms can eat their weight each day"
	};

	public StartMenuTests()
	{
		// Every test here starts genuine; the last test turns it off on its own.
		Application.genuine = true;
	}

	static T Get<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static string HintsLabel()
	{
		return GameObject.Find("ButtonHints").GetComponentInChildren<UILabel>().text;
	}

	static UISprite Cross(string button)
	{
		return GameObject.Find(button).transform.Find("cross").GetComponent<UISprite>();
	}

	static bool MusicPlaying()
	{
		return Get<AudioManager>("GameManager").transform.Find("music").GetComponent<AudioSource>().isPlaying;
	}

	/// <summary>The label text that `show NAME` printed on the given output line.</summary>
	static string ShownLabel(string line)
	{
		// Seven is the length of `label "`. The text runs up to the last quote on the line.
		int start = line.IndexOf("label \"") + 7;
		return line.Substring(start, line.LastIndexOf('"') - start);
	}

	static string[] Lines(string output)
	{
		return output.Replace("\r", "").Split('\n');
	}

	[Fact]
	public void PlayShowsAFlashLineAndLoadsSelectTwoSecondsLater()
	{
		// The flash wall is printed 1.9 s after Play. Select must load before the 0.2 s wait that
		// follows ends.
		string output = Play("Start", "wait 0.5", "tap ButtonPlay", "wait 1.9", "show FlashWall", "wait 0.2");

		string[] lines = Lines(output);
		// The first line of the form "  Label " is the printed child label of the flash wall.
		int shown = Array.FindIndex(lines, l => l.StartsWith("  Label "));
		Assert.Contains("sound: click", output);
		Assert.Contains(ShownLabel(lines[shown]), FlashLines);
		// Select appears on the line right after that label.
		Assert.Equal(shown + 1, Array.IndexOf(lines, "scene: Select"));
	}

	[Fact]
	public void OptionsDimAndScaleInWhileTheMenuButtonsAreDisabled()
	{
		Play("Start", "wait 0.5", "tap ButtonOptions", "wait 1");

		// Opening the options dims the screen with BlackWall, scales the menu to full size and
		// disables the buttons behind it.
		Assert.Equal((Color)new Color32(69, 69, 69, 69), Get<UI2DSprite>("BlackWall").color);
		Assert.Equal(Vector3.one, GameObject.Find("OptionsMenu").transform.localScale);
		Assert.False(Get<UIButton>("ButtonPlay").isEnabled);
		Assert.False(Get<UIButton>("ButtonOptions").isEnabled);
		Assert.False(Get<UIButton>("ButtonFacebookLogIn").isEnabled);

		string output = Play("Start", "wait 0.5", "tap ButtonOptions", "wait 1", "tap ButtonCloseOptions", "wait 0.5");

		Assert.Contains("sound: clickBack", output);
		Assert.Equal(Color.clear, Get<UI2DSprite>("BlackWall").color);
		Assert.Equal(Vector3.zero, GameObject.Find("OptionsMenu").transform.localScale);
		Assert.True(Get<UIButton>("ButtonPlay").isEnabled);
		Assert.True(Get<UIButton>("ButtonOptions").isEnabled);
		Assert.True(Get<UIButton>("ButtonFacebookLogIn").isEnabled);
	}

	[Fact]
	public void HintsToggleOffAndStayOffInTheNextPlay()
	{
		Play("Start", "wait 0.5");
		Assert.Equal("Hints: ON", HintsLabel());

		// The hints setting is saved, so the next play starts with the label at OFF and ShowHints
		// false.
		Play("Start", "wait 0.5", "tap ButtonOptions", "wait 1", "tap ButtonHints");
		Assert.Equal("Hints: OFF", HintsLabel());

		Play("Start", "wait 0.5");
		Assert.Equal("Hints: OFF", HintsLabel());
		Assert.False(GameStateManager.GetInstance().ShowHints);
	}

	[Fact]
	public void MusicAndSoundOffShowCrossesMuteAndHoldUntilTurnedOn()
	{
		string output = Play("Start", "wait 0.5", "tap ButtonOptions", "wait 1", "tap ButtonMusic", "tap ButtonSound", "wait 0.5", "tap ButtonPrivacy", "tap ButtonCloseOptions", "tap ButtonFacebookLogIn");

		Assert.True(Cross("ButtonMusic").enabled);
		Assert.True(Cross("ButtonSound").enabled);
		Assert.False(MusicPlaying());
		// The search starts after the first "sound: click", which is from tapping Options. With
		// both switches off, no later command prints a sound line.
		Assert.DoesNotContain("sound:", output.Substring(output.IndexOf("sound: click") + 1));

		output = Play("Start", "wait 0.5", "tap ButtonOptions", "wait 1");

		// A new play with both switches off prints only the scene line, with no start music and no
		// click.
		Assert.Equal("scene: Start\n", output.Replace("\r", ""));
		Assert.True(Cross("ButtonMusic").enabled);
		Assert.True(Cross("ButtonSound").enabled);
		Assert.False(MusicPlaying());

		output = Play("Start", "wait 0.5", "tap ButtonOptions", "wait 1", "tap ButtonMusic", "tap ButtonSound", "wait 0.5", "tap ButtonCloseOptions");

		Assert.False(Cross("ButtonMusic").enabled);
		Assert.False(Cross("ButtonSound").enabled);
		// Switching both back on restarts the music, and closing the options plays clickBack
		// again.
		Assert.True(MusicPlaying());
		Assert.Contains("music: startMusic", output);
		Assert.Contains("sound: clickBack", output);
	}

	[Fact]
	public void StoreOpensAndClosesWithTheSameDimAndScale()
	{
		Play("Start", "wait 0.5", "tap ButtonStore", "wait 1");

		Assert.Equal((Color)new Color32(69, 69, 69, 69), Get<UI2DSprite>("BlackWall").color);
		Assert.Equal(Vector3.one, GameObject.Find("StoreMenu").transform.localScale);

		Play("Start", "wait 0.5", "tap ButtonStore", "wait 1", "tap ButtonCloseStore", "wait 0.5");

		Assert.Equal(Color.clear, Get<UI2DSprite>("BlackWall").color);
		Assert.Equal(Vector3.zero, GameObject.Find("StoreMenu").transform.localScale);
	}

	[Fact]
	public void PrivacyOpensItsUrlAndTheFacebookButtonsClick()
	{
		string output = Play("Start", "wait 0.5", "tap ButtonFacebookLogIn", "tap ButtonOptions", "wait 1", "tap ButtonFacebookLogOut", "tap ButtonPrivacy");

		// The whole output is checked: the scene, the music, four clicks and the link line. The
		// empty last entry comes from the final newline.
		Assert.Equal(new[] { "scene: Start", "music: startMusic", "sound: click", "sound: click", "sound: click", "sound: click",
			"url: http://www.studio.example/category/privacy-policy/", "" }, Lines(output));
	}

	/// <summary>
	/// Set by TutorialAfter so a test can read the labels printed by its most recent play.
	/// </summary>
	string tutorialOutput;

	TutorialManager TutorialAfter(int touches)
	{
		List<string> commands = new List<string> { "wait 0.5", "tap ButtonTutorial", "wait 0.5" };
		// Each touch is followed by a print of lblBottom and a 0.4 s wait. That wait is longer
		// than the third of a second within which the tutorial drops touches.
		for (int i = 0; i < touches; i++)
			commands.AddRange(new[] { "touch", "show lblBottom", "wait 0.4" });
		tutorialOutput = Play("Start", commands.ToArray());
		// Null once the tutorial has ended and left its scene.
		return UnityEngine.Object.FindObjectsOfType<TutorialManager>().SingleOrDefault();
	}

	[Fact]
	public void TutorialStepsThroughItsThirteenTextsAndSpritesThenReturnsToStart()
	{
		TutorialManager step = TutorialAfter(2);
		Assert.True(step.imgStartPos.enabled);
		Assert.False(step.imgLineOne.enabled);
		Assert.False(step.goSwipeOne.activeSelf);

		step = TutorialAfter(6);
		Assert.False(step.imgStartPos.enabled);
		Assert.True(step.imgLineOne.enabled);
		Assert.True(step.imgMenuStarOne.GetComponent<UI2DSpriteAnimation>().enabled);
		Assert.Equal("imgMenuStarOne_2", step.imgMenuStarOne.sprite2D.name);
		Assert.False(step.imgMenuStarTwo.GetComponent<UI2DSpriteAnimation>().enabled);
		Assert.Equal("imgMenuStarTwo_0", step.imgMenuStarTwo.sprite2D.name);
		Assert.False(step.imgGameStarOne.enabled);
		Assert.True(step.imgGameStarTwo.enabled);
		Assert.True(step.goSwipeOne.activeSelf);

		step = TutorialAfter(10);
		Assert.True(step.imgLineTwo.enabled);
		Assert.False(step.imgLineThree.enabled);
		Assert.True(step.imgMenuStarTwo.GetComponent<UI2DSpriteAnimation>().enabled);
		Assert.False(step.imgGameStarTwo.enabled);
		Assert.False(step.goSwipeOne.activeSelf);
		Assert.True(step.goSwipeTwo.activeSelf);

		step = TutorialAfter(13);
		string[] texts = Lines(tutorialOutput).Where(l => l.StartsWith("lblBottom")).Select(ShownLabel).ToArray();
		// The 13 printed texts are all different, and the last, at index 12, tells the player how
		// to return.
		Assert.Equal(13, texts.Distinct().Count());
		Assert.Equal("Press anywhere on the screen to go back to the main menu.", texts[12]);
		Assert.True(step.imgLineFive.enabled);
		Assert.True(step.imgMenuStarThree.GetComponent<UI2DSpriteAnimation>().enabled);
		Assert.False(step.imgGameStarThree.enabled);
		Assert.False(step.goSwipeTwo.activeSelf);

		// A fourteenth touch ends the tutorial. Start loads again and the final show finds no
		// lblBottom.
		Assert.Null(TutorialAfter(14));
		Assert.EndsWith("scene: Start\nno object: lblBottom\n", tutorialOutput.Replace("\r", ""));
		// Returning to Start must leave exactly one of each persistent manager, with no
		// duplicates.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GameStateManager>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GameState>());
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioManager>());
		Assert.True(MusicPlaying());
	}

	[Fact]
	public void TutorialDropsTouchesWithinAThirdOfASecond()
	{
		// The final touch comes 0.1 s after the one before it and is dropped, so the label keeps
		// the text from the earlier touches.
		Play("Start", "wait 0.5", "tap ButtonTutorial", "touch", "wait 0.4", "touch", "wait 0.1", "touch");

		Assert.Equal("You play as Dotty, a line on a quest to explore the entire world.", Get<UILabel>("lblBottom").text);
	}

	[Fact]
	public void PlayIsDisabledWhenTheBuildIsNotGenuine()
	{
		// Overrides the constructor's setting before the scene loads.
		Application.genuine = false;

		string output = Play("Start", "wait 0.5", "tap ButtonPlay", "wait 3");

		Assert.False(Get<UIButton>("ButtonPlay").isEnabled);
		Assert.DoesNotContain("sound: click", output);
		Assert.DoesNotContain("scene: Select", output);
	}
}
