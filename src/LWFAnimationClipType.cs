/*
 * Tells an LWFSprite whether a clip plays once, loops, or stops.
 */
using UnityEngine;

public enum LWFAnimationClipType {
	PlayOnce,
	Loop,
	Stop
}
