/*
 * Drives the player sprite between idle and eating. Each Eat call re-arms a 0.2-second timer, then
 * switches to the eat loop and shows the nugget particles. Update counts the timer down and drops
 * back to idle when it runs out, so eating lasts only as long as Eat keeps being called. Animation
 * names come from the enum value plus a suffix.
 */
using UnityEngine;

public enum PlayerAnimation {
	None,
	IdleLoop,
	EatLoop,
	PayingAttentionStart,
	PayingAttentionLoop,
	PayingAttentionEnd,
	Distraction,
	DistractionToIdle,
	Anticipate,
	AnticipateLoop,
	AnticipateToIdle
}

public enum PlayerState {
	None,
	Paused,
	Idle,
	Eating,
	Farting,
	Caught,
	LookingAtFront,
	StopLookingAtFront,
	Anticipation,
	ReturnToIdle
}

public class PlayerController : Singleton<PlayerController> {
	const float totalEatStopDelay = 0.2f;

	public LWFSprite playerSprite;
	public ParticleSystem nuggetEat;
	
	PlayerState state = PlayerState.None;
	PlayerState lastState = PlayerState.None;

	float currentEatStopDelay = 0.0f;

	void Start() {
		ChangeState(PlayerState.Idle);
		nuggetEat.gameObject.SetActive(false);
	}

	void Update () {
		if(state == PlayerState.Eating) {
			currentEatStopDelay -= Time.deltaTime;
			
			if(currentEatStopDelay <= 0.0f) {
				ChangeState(PlayerState.Idle);
			}
		}
	}

	void ChangeState(PlayerState newState) {
		// Re-entering the current state returns early, so repeated Eat calls only refresh the
		// timer and don't restart the eat animation.
		if(newState == state) {
			return;
		}
		
		lastState = state;
		state = newState;
		
		switch(newState) {
		case PlayerState.Idle:
			playerSprite.PlayAnimation(GetAnimationString(PlayerAnimation.IdleLoop), LWFAnimationClipType.Loop);
			nuggetEat.gameObject.SetActive(false);
			break;
		case PlayerState.Eating:
			playerSprite.PlayAnimation(GetAnimationString(PlayerAnimation.EatLoop), LWFAnimationClipType.Loop);
			nuggetEat.gameObject.SetActive(true);
			break;
		case PlayerState.Caught:
			nuggetEat.gameObject.SetActive(false);
			break;
		}
	}

	public void Eat() {
		currentEatStopDelay = totalEatStopDelay;
		ChangeState(PlayerState.Eating);
	}

	string GetAnimationString(PlayerAnimation animation) {
		// For example, IdleLoop yields "IdleLoop_Player".
		return animation.ToString() + "_Player";
	}
}
