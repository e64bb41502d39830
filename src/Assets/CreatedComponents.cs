/*
 * Serializable enums used as keys for stored data, option settings and room light levels.
 */
using System;
using UnityEngine;

[Serializable]
public enum DataStoreType
{
    ShowLevels,
}

[Serializable]
public enum OptionType
{
    music_vol,
    sfx_vol,
    draw_distance,
    difficulty,
}

[Serializable]
public enum RoomLightMode
{
    unpowered,
    damaged,
    empty,
    low,
    good,
}
