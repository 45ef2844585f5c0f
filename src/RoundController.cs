/*
 * Coordinates a round across the teacher, distraction and opponent controllers, and records the
 * round state. Start clears scores, resets, and shows the splash panel. A panel button then calls
 * Reset and StartRound. StartRound raises each controller's difficulty by one before starting it,
 * so the first round after ResetScore runs at difficulty 1. Pause and Resume forward to each
 * controller. EndRound and GameOver stop distractions and the opponent, then show the matching
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public enum RoundState {
	None,
	InRound,
	Paused,
	EndRound,
	GameOver
}

public class RoundController : Singleton<RoundController> {
	public Text levelText;
	public GameObject playerBorder;
	public GameObject opponentBorder;

	RoundState state = RoundState.None;
	RoundState lastState = RoundState.None;

	public RoundState CurrentState { get { return state; } }

	void Start() {
		ResetScore();
		Reset();
		Singleton<PanelController>.instance.ShowSplashPanel();
	}

	void Update() {
		// The border highlights whoever has the higher count; on a tie both borders are hidden.
		playerBorder.SetActive(Singleton<CounterScript>.instance.CurrentCount > Singleton<OpponentCounterScript>.instance.CurrentCount);
		opponentBorder.SetActive(Singleton<OpponentCounterScript>.instance.CurrentCount > Singleton<CounterScript>.instance.CurrentCount);
	}

	void ChangeState(RoundState newState) {
		lastState = state;
		state = newState;
	}

	public void ResetScore() {
		Singleton<CounterScript>.instance.Reset();
		Singleton<OpponentCounterScript>.instance.Reset();
		Singleton<TeacherController>.instance.ResetDifficulty();
		Singleton<DistractionController>.instance.ResetDifficulty();
		Singleton<OpponentController>.instance.ResetDifficulty();
	}

	/// <summary>
	/// Puts the teacher back to Paused and stops distractions and the opponent, leaving scores and
	/// difficulty untouched.
	/// </summary>
	public void Reset() {
		Singleton<TeacherController>.instance.Reset();
		Singleton<DistractionController>.instance.EndRound();
		Singleton<OpponentController>.instance.EndRound();
	}

	public void StartRound() {
		Singleton<TeacherController>.instance.IncreaseDifficulty();
		Singleton<TeacherController>.instance.StartWriting();
		// The shown level is the teacher's difficulty after the increment above, so this must
		// follow IncreaseDifficulty.
		levelText.text = Singleton<TeacherController>.instance.Difficulty.ToString();
		Singleton<DistractionController>.instance.IncreaseDifficulty();
		Singleton<DistractionController>.instance.StartRound();
		Singleton<OpponentController>.instance.IncreaseDifficulty();
		Singleton<OpponentController>.instance.StartRound();
		ChangeState(RoundState.InRound);
	}

	public void PauseRound() {
		Singleton<TeacherController>.instance.Pause();
		Singleton<DistractionController>.instance.PauseRound();
		Singleton<OpponentController>.instance.PauseRound();
		ChangeState(RoundState.Paused);
	}

	public void ResumeRound() {
		Singleton<TeacherController>.instance.Resume();
		Singleton<DistractionController>.instance.ResumeRound();
		Singleton<OpponentController>.instance.ResumeRound();
		ChangeState(RoundState.InRound);
	}

	public void EndRound() {
		Singleton<DistractionController>.instance.EndRound();
		Singleton<OpponentController>.instance.EndRound();
		Singleton<PanelController>.instance.ShowNextRoundPanel();
		ChangeState(RoundState.EndRound);
	}

	/// <summary>
	/// Passing true shows the lose panel; TeacherController does this when the opponent's count is
	/// higher at time-out.
	/// </summary>
	public void GameOver(bool loser = false) {
		Singleton<DistractionController>.instance.EndRound();
		Singleton<OpponentController>.instance.EndRound();
		if(loser) {
			Singleton<PanelController>.instance.ShowLosePanel();
		} else {
			Singleton<PanelController>.instance.ShowGameOverPanel();
		}
		ChangeState(RoundState.GameOver);
	}
}
