using UnityEngine;

public enum DistractionState {
	None,
	Idle,
	Anticipation,
	ReturnToIdle,
	Distract,
	LookingAtFront,
	StopLookingAtFront
}

/// <summary>
/// Timer phases for the distraction schedule, separate from the animation state.
/// </summary>
public enum DistractionTimerState {
	None,
	Idle,
	Paused,
	WaitingForDistraction
}
