using UnityEngine;

/// <summary>
/// Volume steps ordered from silent to loudest.
/// </summary>
public enum SoundLevel {
	Mute,
	Low,
	Medium,
	High
}
