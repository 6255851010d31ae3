/*
 * Shows the player's key count on this object's UILabel. The first instance becomes the static
 * one, and Awake fills the label right away from GameStateManager. It stays unchanged if that
 * manager is not yet present.
 */
using UnityEngine;

public class KeyLabel : MonoBehaviour
{
	private static KeyLabel instance = null;
	
	public static KeyLabel GetInstance()
	{
		return instance; 
	}
	
	// Used for initialization.
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        UpdateKeyLabel();
    }
    
    public UILabel GetLabel()
    {
        return GetComponent<UILabel>();
    }

    /// <summary>
    /// Reads the count fresh each call, so callers must rerun this after keys change.
    /// </summary>
    public void UpdateKeyLabel()
    {
        GameStateManager gmanager = GameStateManager.GetInstance();
        if(gmanager != null)
        {
            int keys = gmanager.Getkeys();
            UILabel label = GetLabel();
            if(label != null)
            {
                label.text = keys.ToString();
            }
        }
    }
}
