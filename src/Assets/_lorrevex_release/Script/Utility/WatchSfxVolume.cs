/*
 * Keeps an AudioSource at its starting volume multiplied by the sfx volume option, checked every
 * physics step. It only writes the source when the product changes. shared_sfx attaches this to
 * every sound object it builds.
 */
using System;
using UnityEngine;

[Serializable]
public class WatchSfxVolume : MonoBehaviour
{
    private float original_volume;
    private float current_volume;

    public WatchSfxVolume()
    {
    }

    public virtual void Start()
    {
        this.original_volume = base.GetComponent<AudioSource>().volume;
        this.current_volume = this.original_volume;
    }

    public virtual void FixedUpdate()
    {
        float new_volume = CreateOptions.sfx_vol * this.original_volume;
        if (this.current_volume != new_volume)
        {
            this.current_volume = new_volume;
            base.GetComponent<AudioSource>().volume = this.current_volume;
        }
    }

    public virtual void Main()
    {
    }
}
