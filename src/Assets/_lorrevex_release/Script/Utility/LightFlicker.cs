/*
 * Makes a light flicker by alternating between half and full of its starting intensity on random
 * timers. The dim state lasts 0.2 to 3 s and the bright state 0.05 to 0.1 s, so the light stays
 * mostly dim with brief flashes. The first frame goes dim because the flag starts false.
 */
using System;
using UnityEngine;

[Serializable]
public class LightFlicker : MonoBehaviour
{
    private float flicker;
    private float init_intensity;
    private bool light_enabled;

    public LightFlicker()
    {
    }

    public virtual void Start()
    {
        this.init_intensity = base.GetComponent<Light>().intensity;
    }

    public virtual void Update()
    {
        this.flicker -= UnityEngine.Time.deltaTime;
        if (this.flicker <= 0f)
        {
            if (this.light_enabled)
            {
                base.GetComponent<Light>().intensity = this.init_intensity;
                this.flicker = UnityEngine.Random.Range(0.05f, 0.1f);
            }
            else
            {
                base.GetComponent<Light>().intensity = this.init_intensity / 2f;
                this.flicker = UnityEngine.Random.Range(0.2f, 3f);
            }
            this.light_enabled = !this.light_enabled;
        }
    }

    public virtual void Main()
    {
    }
}
