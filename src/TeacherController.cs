/*
 * Runs the teacher through a 20-second round. The teacher writes three rows across the board,
 * walks back between rows, and turns to watch the class. Writing advances the round timer, moves
 * the teacher and the current row's blocker, and turns the clock hand; Return walks back with the
 * round clock stopped. TurnAroundIn arms a countdown that triggers a timed turn, and
 * TurnAroundDelegate reports the turn's start and end. When time runs out, the counters decide
 * through RoundController whether the round or the game ends.
 */
using UnityEngine;

public enum TeacherState {
	None,
	Paused,
	Writing,
	Return,
	Triggered,
	TurnedAround,
	Caught,
	RoundOver
}

public class TeacherController : Singleton<TeacherController> {
	public const float totalRoundSeconds = 20f;
	public const float totalTurnSeconds = 1f;
	public const float TeacherTurnAroundDelay = .4f;
	public const float TeacherDifficultyMultiplier = 0.02f;

	public RectTransform clockHand;
	Vector3 clockRotation;

	public LWFSprite teacherSprite;
	public GameObject teacherObject;
	public RectTransform[] blockers;
	public float blockerLeft;
	Vector2 curBlockerPos;

	/// <summary>
	/// Used directly as the Lerp factor on the walk back, so it falls from 1 to 0 over one second.
	/// An interrupted walk keeps its leftover value, because ChangeState refills it only once
	/// spent.
	/// </summary>
	public float currentReturnTime = 1.0f;
	TeacherState state = TeacherState.Paused;
	TeacherState lastState;
	TeacherState lastStateBeforePause;

	float perRowTime;
	int currentRow;
	int lastFrameRow;

	int difficulty;

	float currentRoundTimer;
	float currentAnticipationTimer;
	float currentTurnTimer;
	
	public float topMargin;
	public float rowDiff;
	public float leftMargin;
	public float rightMargin;
	Vector3 teacherPosition;

	public System.Action<bool> TurnAroundDelegate;
	public System.Action RoundFinishedDelegate;
	public System.Action GameOverDelegate;

	string[] writingAnimations = new string[] {
		"WriteHigh",
		"WriteMed",
		"WriteLow"
	};

	public int Difficulty { get { return difficulty; } }
	public TeacherState CurrentState { get { return state; } }

	void Start() {
		teacherPosition.z = 1;

		teacherSprite.animationCompleteDelegate += OnTeacherAnimationComplete;
		teacherSprite.PlayAnimation("WriteHigh", LWFAnimationClipType.Loop);
	}

	void Update() {
		if(state == TeacherState.Return) {

			// The anticipation countdown runs in both Writing and Return, so a turn can land
			// mid-walk; turning ends this frame's work.
			if(currentAnticipationTimer > 0.0f) {
				currentAnticipationTimer -= Time.deltaTime;
				if(currentAnticipationTimer <= 0.0f) {
					TurnAroundFor(totalTurnSeconds);
					return;
				}
			}

			currentReturnTime -= Time.deltaTime;
			// Mathf.Lerp clamps t, so as the timer falls from 1 to 0 the teacher slides from
			// rightMargin to leftMargin; half a second in, the teacher is midway.
			teacherPosition.x = Mathf.Lerp(leftMargin, rightMargin, currentReturnTime);
			teacherPosition.y = topMargin;
			teacherObject.transform.position = teacherPosition;

			// Reaching the left edge resumes distractions. This branch never decrements the round
			// timer, so the clock stands still during the walk.
			if(teacherPosition.x <= leftMargin || currentReturnTime <= 0) {
				Singleton<DistractionController>.instance.ResumeRound();
				ChangeState(TeacherState.Writing);
			}
		}
		else if(state == TeacherState.Writing) {

			if(currentAnticipationTimer > 0.0f) {
				currentAnticipationTimer -= Time.deltaTime;
				if(currentAnticipationTimer <= 0.0f) {
					TurnAroundFor(totalTurnSeconds);
					return;
				}
			}

			// Each row takes a third of the round, about 6.67 s. At 10 s elapsed, 10 / 6.67 = 1.5
			// gives row 1, and the fraction 0.5 below places the teacher and blocker midway.
			currentRow = (int)((totalRoundSeconds - currentRoundTimer) / perRowTime);

			// lastFrameRow starts at 0 from Reset, so each new row first sends the teacher back
			// left, which happens twice per round. After the walk, Writing recomputes the same row
			// and carries on.
			if(currentRow != lastFrameRow) {
				Singleton<DistractionController>.instance.PauseRound();
				ChangeState(TeacherState.Return);
				lastFrameRow = currentRow;
				return;
			}

			teacherPosition.x = Mathf.Lerp(leftMargin, rightMargin, ((totalRoundSeconds - currentRoundTimer) / perRowTime) % 1.0f);
			teacherPosition.y = topMargin;
			teacherObject.transform.position = teacherPosition;

			if(currentRow < blockers.Length) {
				// The row blocker's left edge follows the teacher from blockerLeft to the
				// blocker's own right edge; Reset moves every left edge back.
				curBlockerPos.x = Mathf.Lerp(blockerLeft, blockers[currentRow].offsetMax.x, ((totalRoundSeconds - currentRoundTimer) / perRowTime) % 1.0f);
				curBlockerPos.y = blockers[currentRow].offsetMin.y;
				blockers[currentRow].offsetMin = curBlockerPos;
			}

			if(teacherSprite.currentAnimationClip.animInfo.animation != writingAnimations[currentRow]) {
				teacherSprite.PlayAnimation(writingAnimations[currentRow], LWFAnimationClipType.Loop);
			}

			// The hand goes from 0 degrees at the start to -360 at the end; with 5 s left it reads
			// 360 * 0.25 - 360 = -270.
			clockRotation.z = (360f * (currentRoundTimer / totalRoundSeconds)) - 360f;
			clockHand.localEulerAngles = clockRotation;

			currentRoundTimer -= Time.deltaTime;
			if(currentRoundTimer <= 0) {
				if(RoundFinishedDelegate != null) {
					RoundFinishedDelegate();
				}
				Debug.Log("ROUND FINISHED");
				// A tie goes to the player: only a higher opponent count loses the game. RoundOver
				// then leaves Update with nothing to do.
				if(Singleton<OpponentCounterScript>.instance.CurrentCount > Singleton<CounterScript>.instance.CurrentCount) {
					Singleton<RoundController>.instance.GameOver(true);
				} else {
					Singleton<RoundController>.instance.EndRound();
				}
				ChangeState(TeacherState.RoundOver);
			}
		}
		else if(state == TeacherState.TurnedAround) {
			currentTurnTimer -= Time.deltaTime;
			if(currentTurnTimer <= 0) {
				Debug.Log("Teacher turn back around");
				// Returns to the state before the turn, Writing or Return, and false tells
				// listeners the turn is over.
				ChangeState(lastState);
				if(TurnAroundDelegate != null) {
					TurnAroundDelegate(false);
				}
			}
		}
	}

	void OnTeacherAnimationComplete(string animation) {
		if(animation == "MonitoringStart") {
			teacherSprite.PlayAnimation("MonitoringLoop", LWFAnimationClipType.Loop);
		}
	}

	public void IncreaseDifficulty(int amount = 1) {
		difficulty += amount;
	}

	public void ResetDifficulty() {
		difficulty = 0;
	}

	public void Reset() {
		ChangeState(TeacherState.Paused);
		currentRoundTimer = totalRoundSeconds;
		currentTurnTimer = 0;
		currentAnticipationTimer = 0;
		lastFrameRow = 0;
		foreach(RectTransform blocker in blockers) {
			Vector2 pos = new Vector2(blockerLeft, blocker.offsetMin.y);
			blocker.offsetMin = pos;
		}
	}

	public void StartWriting() {
		if(state == TeacherState.TurnedAround) {
			return;
		}
		
		perRowTime = totalRoundSeconds / 3f;
		currentRoundTimer = totalRoundSeconds;
		ChangeState(TeacherState.Writing);
	}

	public void Pause() {
		lastStateBeforePause = lastState;
		ChangeState(TeacherState.Paused);
	}

	public void Resume() {
		ChangeState(lastState);
		lastState = lastStateBeforePause;
	}

	public void CatchStudent() {
		// Only counts while the teacher faces the class; the game then ends on the game-over panel
		// rather than the lose panel.
		if(state != TeacherState.TurnedAround) {
			return;
		}

		ChangeState(TeacherState.Caught);

		if(GameOverDelegate != null) {
			GameOverDelegate();
		}
		Singleton<RoundController>.instance.GameOver();
	}

	/// <summary>
	/// lastState is what the end of a turn or a pause returns to; Resume puts back the one from
	/// before the pause, so a turn paused midway still ends in writing or walking.
	/// </summary>
	void ChangeState(TeacherState newState) {
		lastState = state;
		state = newState;
		
		switch(newState) {
		case TeacherState.Paused:
		case TeacherState.RoundOver:
			teacherSprite.PlayAnimation("WaitToStart", LWFAnimationClipType.Loop);
			break;
		case TeacherState.TurnedAround:
			teacherSprite.PlayAnimation("MonitoringStart", LWFAnimationClipType.PlayOnce);
			break;
		case TeacherState.Caught:
			teacherSprite.PlayAnimation("AngryLoop", LWFAnimationClipType.Loop);
			break;
		case TeacherState.Return:
			if(currentReturnTime <= 0) {
				currentReturnTime = 1.0f;
			}
			teacherSprite.PlayAnimation("WalkBack", LWFAnimationClipType.Loop);
			break;
		}
	}

	public void Trigger() {
		ChangeState(TeacherState.Triggered);
	}

	public void TurnAround() {
		TurnAroundFor(totalTurnSeconds);
	}

	public void TurnAroundFor(float seconds) {
		currentTurnTimer = seconds;
		ChangeState(TeacherState.TurnedAround);
		if(TurnAroundDelegate != null) {
			TurnAroundDelegate(true);
		}
	}

	public void TurnAroundIn(float seconds) {
		// Each difficulty level shortens the warning by 0.02 s, with a floor of 0.25 s. With
		// seconds 1, difficulty 11 gives 1 - 10 * 0.02 = 0.8 s, and difficulty 40 gives 0.25 s.
		currentAnticipationTimer = Mathf.Max(0.25f, seconds - ((difficulty-1) * TeacherDifficultyMultiplier));
	}
}
