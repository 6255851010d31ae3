using UnityEngine;

/// <summary>
/// Lays out the grid and moves the scroll view to its first item when the scene starts.
/// </summary>
public class ScrollManager : MonoBehaviour {

    //this script controls a scrollview with multiple UIGrid child objects

    public UIGrid uigrid;

    public UIScrollBar uiscrollbar;

    public UIPanel uipanel;

    public UIScrollView scrollView;

    public UICenterOnChild centeronchild;

    // Use this for initialization
    void Start () 
    {
        //order of operations - reset the grid and it's padding values, position nicely
        if(uigrid)
        {
            // The grid is repositioned before centring, so the centring uses the final child
            // positions.
            uigrid.Reposition();
        }

        //set the scrollbar to the first item
        if (centeronchild)
        {
            centeronchild.Recenter();
        }

        if (scrollView)
        {
            // The scroll view is reset before the child centring runs again, otherwise the earlier
            // Recenter is lost.
            scrollView.ResetPosition();
            UICenterOnChild child = scrollView.GetComponentInChildren<UICenterOnChild>();
            if (child)
            {
                child.Recenter();
            }
        }

    }
}
