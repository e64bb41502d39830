/*
 * Runs a timed fade in, hold and fade out, then loads next_scene. It publishes brightness through
 * the static Fade.value, which FadeSource reads. Each phase finishes before the next begins. After
 * the first 0.1 s of fade-in, any key press speeds all remaining time by skip_speed.
 */
using System;
using UnityEngine;

[Serializable]
public class Fade : MonoBehaviour
{
    public float fade_in_time;
    private float fade_in_time_dt;
    public float idle_time;
    private float idle_time_dt;
    public float fade_out_time;
    private float fade_out_time_dt;
    [NonSerialized]
    public static float value;
    public string next_scene;
    private bool skip;
    public float skip_speed;

    public Fade()
    {
        this.fade_in_time = 4f;
        this.idle_time = 4f;
        this.fade_out_time = 4f;
        this.skip_speed = 3f;
    }

    static Fade()
    {
    }

    public virtual void Update()
    {
        if (UnityEngine.Input.anyKeyDown && this.fade_in_time_dt > 0.1f)
        {
            this.skip = true;
        }
        float step = UnityEngine.Time.deltaTime;
        if (this.skip)
        {
            step *= this.skip_speed;
        }
        if (this.fade_in_time_dt < this.fade_in_time)
        {
            this.fade_in_time_dt += step;
            // A quarter sine eases the rise, so halfway through fade-in gives sin(pi/4), about
            // 0.71. Fade-out mirrors it from 1 down to 0.
            value = UnityEngine.Mathf.Sin((this.fade_in_time_dt / this.fade_in_time) * UnityEngine.Mathf.PI / 2f);
        }
        else if (this.idle_time_dt < this.idle_time)
        {
            this.idle_time_dt += step;
            value = 1f;
        }
        else if (this.fade_out_time_dt < this.fade_out_time)
        {
            this.fade_out_time_dt += step;
            value = UnityEngine.Mathf.Sin((1f - (this.fade_out_time_dt / this.fade_out_time)) * UnityEngine.Mathf.PI / 2f);
        }
        else
        {
            UnityEngine.Application.LoadLevel(this.next_scene);
        }
    }

    public virtual void Main()
    {
    }
}
