/*
 * Names the animation phases a distraction can play, loops and transitions included.
 */
using UnityEngine;

public enum DistractionAnimation {
	None,
	PreClassLoop,
	IdleLoop,
	IdlePlayOnce,
	Anticipate,
	AnticipateLoop,
	AnticipateToIdle,
	Distraction,
	DistractionToIdle,
	PayingAttentionStart,
	PayingAttentionLoop,
	PayingAttentionEnd
}
