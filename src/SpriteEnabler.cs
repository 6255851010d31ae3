using System;
using UnityEngine;

public class SpriteEnabler : MonoBehaviour
{
    public UI2DSprite sprite;
    public SpriteRenderer spriteRenderer;

    public void Enable()
    {
        if (sprite != null)
        {
            sprite.enabled = true;
        }
        if (spriteRenderer != null)
        {
            spriteRenderer.enabled = true;
        }
    }

    public void Disable()
    {
        if (sprite != null)
        {
            // A wall match returns from the whole method, so spriteRenderer is left enabled too;
            // this checks the component's object name.
            if (sprite.name != null && sprite.name.ToLower().Contains("wall"))
                return;
            sprite.enabled = false;
        }

        if (spriteRenderer != null)
        {
            // Unlike the check above, this matches the assigned sprite asset's name.
            if (spriteRenderer.sprite != null && spriteRenderer.sprite.name.ToLower().Contains("wall"))
                return;
            spriteRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Wall sprites end up enabled; all others end up disabled.
    /// </summary>
    public void Kill()
    {
        Enable();
        Disable();
    }
}
