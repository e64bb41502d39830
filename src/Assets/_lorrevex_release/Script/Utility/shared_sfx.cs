/*
 * Loads a fixed set of game sound clips from Resources at start and exposes each one as a static
 * AudioSource that other scripts play directly, as ShieldgenHandler does with shield_active. The
 * statics stay null until Start runs, so this component must be in the scene and started before
 * they are used.
 */
using System;
using UnityEngine;

[Serializable]
public class shared_sfx : MonoBehaviour
{
    [NonSerialized]
    public static AudioSource heal_working;
    [NonSerialized]
    public static AudioSource power_active;
    [NonSerialized]
    public static AudioSource shield_active;
    [NonSerialized]
    public static AudioSource air_active;
    [NonSerialized]
    public static AudioSource repair_working;
    [NonSerialized]
    public static AudioSource door;
    [NonSerialized]
    public static AudioSource room_air_working;

    public shared_sfx()
    {
    }

    public virtual void Start()
    {
        heal_working = this.ThanksWes("game_generator_heal_working");
        power_active = this.ThanksWes("game_generator_power_active");
        shield_active = this.ThanksWes("game_generator_shield_active");
        air_active = this.ThanksWes("game_generator_air_active");
        repair_working = this.ThanksWes("game_generator_repair_working");
        // Only the heal and repair sounds repeat. Looping is set here, after ThanksWes has built
        // them.
        heal_working.loop = true;
        repair_working.loop = true;
        door = this.ThanksWes("game_door");
        room_air_working = this.ThanksWes("game_room_air_working");
    }

    /// <summary>
    /// Each call builds a new GameObject holding an AudioSource with the clip plus a
    /// WatchSfxVolume. A missing clip is only logged, and the source is still returned without one.
    /// </summary>
    public virtual AudioSource ThanksWes(string resource_name)
    {
        AudioClip clip = UnityEngine.Resources.Load(resource_name) as AudioClip;
        if (clip == null)
        {
            UnityEngine.Debug.Log("Fuck you unity.");
        }
        GameObject sound_object = new GameObject();
        sound_object.AddComponent<AudioSource>();
        sound_object.GetComponent<AudioSource>().clip = clip;
        sound_object.AddComponent<WatchSfxVolume>();
        return sound_object.GetComponent<AudioSource>();
    }

    public virtual void Main()
    {
    }
}
