/*
 * Steps through a touch-driven tutorial. Each new touch after a short pause advances a counter,
 * and the counter picks which text to show and which images, swipe hints and star animations to
 * switch on or off. Steps 1 to 13 change the screen, step 14 loads the start scene, and later
 * counts do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Current step; it starts at 0, so the first touch shows step 1.
    /// </summary>
    private int ClickCounter = 0;
    /// <summary>
    /// Time of the last accepted touch, used to ignore touches for 0.3 s after each one.
    /// </summary>
    private float timer;

    public UILabel lblBottom;

    public UI2DSprite imgStartPos;
    public UI2DSprite imgLineOne;
    public UI2DSprite imgLineTwo;
    public UI2DSprite imgLineThree;
    public UI2DSprite imgLineFour;
    public UI2DSprite imgLineFive;

    public GameObject goSwipeOne;
    public GameObject goSwipeTwo;

    public UI2DSprite imgMenuStarOne;
    public UI2DSprite imgMenuStarTwo;
    public UI2DSprite imgMenuStarThree;

    public UI2DSprite imgGameStarOne;
    public UI2DSprite imgGameStarTwo;
    public UI2DSprite imgGameStarThree;

    private void Start()
    {
        // Setting the timer here also ignores touches during the first 0.3 s of the scene.
        timer = Time.time;
    }

    void Update()
    {
        if (Time.time - timer < 0.3f)
        {
            return;
        }

        // The delay is checked only once per frame, so two touches that begin in the same frame
        // each advance a step.
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                ClickCounter++;
                UpdateTutorial();
                timer = Time.time;
            }
        }
    }

    public void UpdateTutorial()
    {
        // The cases build on each other, so the images on screen depend on which steps have
        // already run.
        switch (ClickCounter)
        {
            case 1:
                lblBottom.text = "You play as Dotty, a line on a quest to explore the entire world.";
                break;
            case 2:
                lblBottom.text = "First thing you have to do is choose a position on the grid were you would like Dotty to start. For this tutorial we have chosen the upper left corner.";
                imgStartPos.enabled = true;
                break;
case 3:
                // Bracketed hex codes closed by [-] are NGUI color markup inside the label text.
                lblBottom.text = "A Start position can [666666]only[-] be set on tiles which don't hold any special functionality. This means you [666666]can't[-] start on tiles which holds a star, portal, etc.";
                break;
            case 4:
                lblBottom.text = "After you have chosen a start position you have to decide in which direction you want Dotty to travel.";
                break;
            case 5:
                lblBottom.text = "In this case we want to travel to the right and collect the first star!";
                break;
            case 6:
                lblBottom.text = "We can make Dotty travel in a horizontal or vertical direction through swiping.";
                // Swaps the start marker for the first line, starts the first menu star animation,
                // and hides the matching star on the board.
                imgStartPos.enabled = false;
                imgLineOne.enabled = true;

                UI2DSpriteAnimation uiMenuOne = imgMenuStarOne.GetComponent<UI2DSpriteAnimation>();
                if (uiMenuOne)
                {
                    uiMenuOne.enabled = true;
                }

                imgGameStarOne.enabled = false;

                if (goSwipeOne != null)
                {
                    goSwipeOne.SetActive(true);
                }
                break;
            case 7:
                lblBottom.text = "Once given a direction Dotty travels until she either hits a obstacle or the end of the grid.";
                break;
            case 8:
                lblBottom.text = "Only when Dotty travels over the stars in correct [666666](numerical)[-] order she can obtain all 3 stars!";
                break;
            case 9:
                lblBottom.text = "To obtain the second star Dotty has to travel downards.";
                break;
            case 10:
                lblBottom.text = "Nice, We have obtained the second star! In the upper left corner you can see how many stars you have collected so far.";
                UI2DSpriteAnimation uiMenuTwo = imgMenuStarTwo.GetComponent<UI2DSpriteAnimation>();
                if (uiMenuTwo)
                {
                    uiMenuTwo.enabled = true;
                }

                if (goSwipeOne != null)
                {
                    goSwipeOne.SetActive(false);
                }
                if (goSwipeTwo != null)
                {
                    goSwipeTwo.SetActive(true);
                }
                // The second line and menu star follow the same pattern, and the swipe hint moves
                // from the first to the second.
                imgLineTwo.enabled = true;
                imgGameStarTwo.enabled = false;
                break;
            case 11:
                lblBottom.text = "To complete a level you have to traverse over each tile on the grid.";
                break;
            case 12:
                lblBottom.text = "Congratulations, we have walked over each tile on the grid and collect all 3 stars!";

                // The three remaining lines appear at once, completing the route.
                imgLineThree.enabled = true;
                imgLineFour.enabled = true;
                imgLineFive.enabled = true;

                // The third menu star animates, and its board star is hidden below.
                UI2DSpriteAnimation uiMenuThree = imgMenuStarThree.GetComponent<UI2DSpriteAnimation>();
                if (uiMenuThree)
                {
                    uiMenuThree.enabled = true;
                }

                if (goSwipeTwo != null)
                {
                    goSwipeTwo.SetActive(false);
                }

                imgGameStarThree.enabled = false;
                break;
            case 13:
                lblBottom.text = "Press anywhere on the screen to go back to the main menu.";
                break;
            case 14:
                // LoadSceneMode.Single unloads the tutorial scene as the start scene loads.
                SceneManager.LoadScene("Start", LoadSceneMode.Single);
                break;
            default:
                break;
        }
    }
}
