/*
 * Process-wide static settings for volume, draw range and difficulty; Room reads difficulty when
 * constructed.
 */
using System;
using UnityEngine;

[Serializable]
public class CreateOptions : MonoBehaviour
{
	[NonSerialized]public static float music_vol = 1f;
	[NonSerialized]public static float sfx_vol = 1f;
	[NonSerialized]public static float draw_range = 2f;
	[NonSerialized]public static float difficulty = 0.3f;
}
