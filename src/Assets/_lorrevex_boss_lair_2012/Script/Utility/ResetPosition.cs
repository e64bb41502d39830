/*
 * Remembers the object's position at start and snaps it back there, with a log notice, on any
 * frame its height is below reset_below_y. The threshold is 0 unless set.
 */
using System;
using UnityEngine;

[Serializable]
public class ResetPosition : MonoBehaviour
{
    private Vector3 original_position;
    public float reset_below_y;

    public ResetPosition()
    {
    }

    public virtual void Start()
    {
        this.original_position = base.transform.position;
    }

    public virtual void Update()
    {
        if (base.transform.position.y < this.reset_below_y)
        {
            UnityEngine.Debug.Log("ResetPosition.js has detected that you are off the map.");
            base.transform.position = this.original_position;
        }
    }

    public virtual void Main()
    {
    }
}
