/*
 * Clicking this object logs a message and opens a fixed web page in the system browser. Start and
 * Update do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class lorrevex : MonoBehaviour
{
    public lorrevex()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        UnityEngine.Debug.Log("Opening URL ...");
        UnityEngine.Application.OpenURL("http://studio.example");
    }

    public virtual void Main()
    {
    }
}
