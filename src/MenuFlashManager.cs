/*
 * Drives a full-screen flash wall that fades in over the menu, shows a random hint line and holds
 * the screen while the level-select scene loads in the background. Awake records the TweenColor's
 * original from and to colours, which ResetTween later restores or swaps to replay the fade in
 * either direction. PlayNextScene sets the hint text, plays the tween and starts AsynchronousLoad.
 * That coroutine keeps the new scene from activating until loading has nearly finished and at
 * least two seconds have passed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuFlashManager : MonoBehaviour {
    
    private int sceneID;
    private Color from, to;
    private float sceneTimer;
    private static MenuFlashManager _instance = null;

    /// <summary>
    /// The first instance to wake keeps the static slot, but every instance caches its own tween
    /// colours.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        } 
        TweenColor tweenColor = GetComponent<TweenColor>();
        if(tweenColor)
        {
            from = tweenColor.from;
            to = tweenColor.to;
        }
    }

    /// <summary>
    /// Swapped colours use a 0.66 second delay and the original ones use 0.25. Rewinding
    /// tweenFactor makes the next PlayForward start from the beginning.
    /// </summary>
    public void ResetTween(bool reverseColors = false)
    {
        TweenColor tweenColor = GetComponent<TweenColor>();
        if(tweenColor)
        {
            if(reverseColors)
            {
                tweenColor.from = to;
                tweenColor.to = from;
                tweenColor.delay = 0.66f;
            }
            else
            {
                tweenColor.from = from;
                tweenColor.to = to;
                tweenColor.delay = 0.25f;
            }
            tweenColor.tweenFactor = 0.0f;
        }
    }

    public static MenuFlashManager GetInstance()
    {
        return _instance;
    }

    public void SetFlashWallText()
    {
        string randomLine = string.Empty; 
        // Seeding from the current tick count gives a new sequence on each call. The cast keeps
        // only the low 32 bits of the ticks.
        UnityEngine.Random.InitState((int)System.DateTime.Now.Ticks);
        float value = UnityEngine.Random.value;

        // About a third of the time the options hint is shown. Otherwise one of the seven facts is
        // picked evenly, since Range with ints excludes its upper bound.
        if(value < 0.33f)
        {
            randomLine = "You can disable in game hints through the options menu.";
        }
        else
        {
            string[] hintLines = new string[]{
                "A worm has no arms, legs or eyes",
                "There are approximately 2,700 different kinds of earthworms",
                "In one acre of land, there can be more than a million earthworms",
                "Charles Darwin spent 39 years studying earthworms",
                "Worms are cold-blooded animals",
                "Baby worms are not born. They hatch from cocoons smaller than a grain of rice",
                "Worms can eat their weight each day"
            };

            int randomIndex = UnityEngine.Random.Range(0, hintLines.Length);
            randomLine = hintLines[randomIndex];
        }

        // The text goes to a child named Label; without that child nothing is shown.
        Transform label = transform.Find("Label");

        if (label != null) 
        {
            UILabel ui = label.GetComponent<UILabel>();
            if(ui != null)
            {
                ui.text  = randomLine;
            }
        }
    }

    public void PlayNextScene( int scene)
    {
        SetFlashWallText();
        TweenColor tweenColor = GetComponent<TweenColor>();
        if(tweenColor)
        {
            // Replacing the finished callbacks with an empty delegate stops any earlier handler
            // from firing when this fade ends.
            tweenColor.SetOnFinished(new EventDelegate());
            tweenColor.PlayForward();
        }
        StartCoroutine(AsynchronousLoad("Select"));
    }

                

    private IEnumerator AsynchronousLoad (string scene) {
        // Waiting one frame first lets the tween and text start before the load begins.
        yield return null;

        AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene);

        // With activation held back, Unity stops reporting progress at 0.9, so the loop below
        // waits for 0.9 rather than for isDone.
        ao.allowSceneActivation = false;
        sceneTimer = Time.time;

        while (! ao.isDone && ao.progress < 0.9f) {
            yield return null;
        }
        //always wait 2 seconds on the menu scene before caring if the next scene is loaded or not
        float time = Time.time - sceneTimer;
        // For example, if loading reaches 0.9 after 0.5 seconds, this waits until 2 seconds have
        // passed; if loading takes 3 seconds, activation follows at once.
        while (time < 2f) {
            time = Time.time - sceneTimer;
            yield return null;
        }
        ao.allowSceneActivation = true;
    }           

    /// <summary>
    /// Replaces the tween's finished callbacks rather than adding to them.
    /// </summary>
    public void SetOnFinished(EventDelegate del)
    {
        TweenColor tweenColor = GetComponent<TweenColor>();
        if(tweenColor)
        {
            tweenColor.SetOnFinished(del);
        }
    }

    public void PlayForward()
    {
        TweenColor tweenColor = GetComponent<TweenColor>();
        if(tweenColor)
        {
            tweenColor.PlayForward();
        }
    }
}
