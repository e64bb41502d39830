/*
 * Releasing the mouse on this object clears the shared PauseGame.paused flag that other scripts
 * check.
 */
using System;
using UnityEngine;

[Serializable]
public class UnpauseOnClick : MonoBehaviour
{
    public UnpauseOnClick()
    {
    }

    public virtual void OnMouseUp()
    {
        PauseGame.paused = false;
    }

    public virtual void Main()
    {
    }
}
