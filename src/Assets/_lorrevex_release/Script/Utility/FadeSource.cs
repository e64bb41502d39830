/*
 * Scales this object's Light every frame by the shared Fade.value, taking the intensity read at
 * start as full brightness.
 */
using System;
using UnityEngine;

[Serializable]
public class FadeSource : MonoBehaviour
{
    private float init_intensity;

    public FadeSource()
    {
    }

    public virtual void Start()
    {
        this.init_intensity = base.GetComponent<Light>().intensity;
    }

    public virtual void Update()
    {
        base.GetComponent<Light>().intensity = Fade.value * this.init_intensity;
    }

    public virtual void Main()
    {
    }
}
