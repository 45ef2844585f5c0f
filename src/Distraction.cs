/*
 * Runs one student's distraction animation as a small state machine. TriggerDistraction starts a
 * random anticipation countdown, and Update then moves to Distract or, for a fake trigger, to
 * ReturnToIdle. When the LWF sprite finishes a one-shot clip, OnAnimationFinished chains it to its
 * follow-up, and a finished real distraction asks the teacher to turn around. The teacher's
 * turn-around event moves the student into or out of a paying-attention pose.
 */
using UnityEngine;

public class Distraction : MonoBehaviour {

	protected const float totalAnticipationTimer = 2f;

	public LWFSprite distractionLWF = null;
	public ParticleSystem distractPS;

	/// <summary>
	/// Each clip name is built from this identifier, so every student's clips must be named after
	/// the animation enum with this suffix.
	/// </summary>
	public string distractionIdentifier = string.Empty;

	protected DistractionState state;
	protected DistractionState lastState;

	protected float anticipationTimer;
	/// <summary>
	/// TriggerDistraction sets this to false for a fake trigger, which goes back to idle instead of
	/// distracting once anticipation ends.
	/// </summary>
	protected bool shouldDistract = true;

	// Use this for initialization
	void Start () {
		// This needs the TeacherController instance to exist when Start runs.
		Singleton<TeacherController>.instance.TurnAroundDelegate += OnTeacherTurnAround;

		if (distractionLWF != null) {
			distractionLWF.animationCompleteDelegate += OnAnimationFinished;
		}
		// The particle effect stays hidden until the Distract state shows it.
		distractPS.gameObject.SetActive(false);
	}

	void OnDestroy(){
		if (distractionLWF != null) {
			distractionLWF.animationCompleteDelegate -= OnAnimationFinished;
		}
	}

	// Update is called once per frame
	void Update () {
		if (state == DistractionState.Anticipation) {
			anticipationTimer -= Time.deltaTime;
			// Changing state here leaves Anticipation, so the countdown runs out only once per
			// trigger.
			if (anticipationTimer <= 0f) {
				if (shouldDistract) {
					ChangeState (DistractionState.Distract);
				} else {
					ChangeState (DistractionState.ReturnToIdle);
				}
			}
		}
	}

	void OnAnimationFinished(string animation){
		// The anticipate clip hands over to its looping version, which holds until Update's
		// countdown changes the state.
		if (animation == GetAnimationString(DistractionAnimation.Anticipate)) {
			distractionLWF.PlayAnimation (GetAnimationString(DistractionAnimation.AnticipateLoop), LWFAnimationClipType.Loop);
		} else if (animation == GetAnimationString(DistractionAnimation.Distraction)) {
			// A real distraction makes the teacher turn after the delay, while the student plays
			// its way back to idle.
			Singleton<TeacherController>.instance.TurnAroundIn (TeacherController.TeacherTurnAroundDelay);
			distractionLWF.PlayAnimation (GetAnimationString(DistractionAnimation.DistractionToIdle), LWFAnimationClipType.PlayOnce);
		} else if (animation == GetAnimationString(DistractionAnimation.DistractionToIdle)) {
			ChangeState (DistractionState.Idle);
		} else if (animation == GetAnimationString(DistractionAnimation.AnticipateToIdle)) {
			ChangeState (DistractionState.Idle);
		} else if (animation == GetAnimationString(DistractionAnimation.PayingAttentionStart)) {
			distractionLWF.PlayAnimation (GetAnimationString(DistractionAnimation.PayingAttentionLoop), LWFAnimationClipType.Loop);
		} else if (animation == GetAnimationString(DistractionAnimation.PayingAttentionEnd)) {
			ChangeState (DistractionState.Idle);
		}
	}

	void OnTeacherTurnAround(bool turned){
		// Events that arrive before any clip info exists are ignored.
		if (distractionLWF.currentAnimationClip == null || distractionLWF.currentAnimationClip.animInfo == null) {
			return;
		}

		// When the teacher turns, every student switches to paying attention except one playing
		// Distraction or DistractionToIdle, which keeps that clip.
		if (turned && 
			distractionLWF.currentAnimationClip.animInfo.animation != GetAnimationString(DistractionAnimation.Distraction) && 
			distractionLWF.currentAnimationClip.animInfo.animation != GetAnimationString(DistractionAnimation.DistractionToIdle)) {
			ChangeState (DistractionState.LookingAtFront);
		} else if (distractionLWF.currentAnimationClip.animInfo.animation == GetAnimationString(DistractionAnimation.PayingAttentionLoop)) {
			ChangeState (DistractionState.StopLookingAtFront);
		}
	}

	public void Idle () {
		ChangeState (DistractionState.Idle);
	}

	// Called from DistractionController to tell us to perform our fail action
	public void TriggerDistraction (bool fake = false) {
		shouldDistract = !fake;
		// The anticipation lasts a random 1.5 to 3 seconds and is counted down in Update.
		anticipationTimer = Random.Range (1.5f, 3.0f);
		ChangeState (DistractionState.Anticipation);
	}

	protected void ChangeState (DistractionState newState) {
		lastState = state;
		state = newState;

		// One-shot clips advance through OnAnimationFinished, and looping clips hold until the
		// next ChangeState.
		switch (newState) {
			case DistractionState.Anticipation:
				distractionLWF.PlayAnimation (GetAnimationString (DistractionAnimation.Anticipate), LWFAnimationClipType.PlayOnce);
				break;

			case DistractionState.Distract:
				distractionLWF.PlayAnimation (GetAnimationString (DistractionAnimation.Distraction), LWFAnimationClipType.PlayOnce);
				distractPS.gameObject.SetActive(true);
				Debug.Log ("NOW!");
				break;

			case DistractionState.Idle:
				distractionLWF.PlayAnimation (GetAnimationString (DistractionAnimation.IdleLoop), LWFAnimationClipType.Loop);
				distractPS.gameObject.SetActive(false);
				break;

			case DistractionState.ReturnToIdle:
				distractionLWF.PlayAnimation (GetAnimationString (DistractionAnimation.AnticipateToIdle), LWFAnimationClipType.PlayOnce);
				break;

			case DistractionState.LookingAtFront:
				distractionLWF.PlayAnimation (GetAnimationString (DistractionAnimation.PayingAttentionStart), LWFAnimationClipType.PlayOnce);
				break;

			case DistractionState.StopLookingAtFront:
				distractionLWF.PlayAnimation (GetAnimationString (DistractionAnimation.PayingAttentionEnd), LWFAnimationClipType.PlayOnce);
				break;

			default:
				distractionLWF.PlayAnimation (GetAnimationString (DistractionAnimation.IdleLoop), LWFAnimationClipType.Loop);
				break;
		}
	}

	private string GetAnimationString (DistractionAnimation animation) {
		// For example, Anticipate with the identifier "a" gives "Anticipate_a".
		return animation + "_" + distractionIdentifier;
	}
}
