/*
 * Lists three platform values: iOS, Android and the Unity editor.
 */
using UnityEngine;

public enum DeviceType {
	iOS,
	android,
	editor
}
