using UnityEngine;
using System.Collections.Generic;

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

/// <summary>
/// Runs the repeating cycle of waiting for a random delay, then triggering a batch of distractions.
/// </summary>
public class DistractionController : Singleton<DistractionController> {

	public Distraction[] allDistractions;

	private DistractionTimerState timerState;
	private DistractionTimerState lastTimerState;

	private const float chanceForNoDistraction = 0.15f;
	private const float distractionAmountMultiplier = 1f;
	private const float specialDistractionChance = 0f;

	private int currentDifficultyLevel = 0;

	private float distractionTimer = 0;

	private int pauseCount = 0;

	private List<int> selectionList = new List<int>();

	private int distractionsToFire = 2;

	// Use this for initialization
	void Start () {

		// Fill our numbers list based on how many distractions we have
		for (int i = 0; i < allDistractions.Length; i++) {
			// Indices into allDistractions, copied for each batch so that no student is picked
			// twice in one batch.
			selectionList.Add(i);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// While Paused the timer does not count down. Reaching zero sets Idle before triggering,
		// so the batch fires only once.
		if (distractionTimer > 0 && timerState == DistractionTimerState.WaitingForDistraction) {
			distractionTimer -= Time.deltaTime;
			if (distractionTimer <= 0) {
				ChangeState (DistractionTimerState.Idle);
				TriggerDistractions(distractionsToFire);
			}
		}
	}

	private void ChangeState (DistractionTimerState newState) {
		lastTimerState = timerState;
		timerState = newState;
	}

	public void StartRound () {
		RandomlyGenerateDistractions ();

		foreach (Distraction dis in allDistractions) {
			dis.Idle ();
		}
	}

	public void PauseRound () {
		if (pauseCount++ == 0) {
			ChangeState (DistractionTimerState.Paused);
		}
	}

	public void ResumeRound () {
		// The teacher's walk back and the round's pause can overlap, so the timer only runs again
		// once every PauseRound has had its ResumeRound.
		if (--pauseCount == 0) {
			ChangeState (lastTimerState);
		}
	}

	public void EndRound () {
		CancelAnyDistractions ();

		foreach (Distraction dis in allDistractions) {
			dis.Idle ();
		}
	}

	private void CancelAnyDistractions () {
		ChangeState (DistractionTimerState.Idle);

		distractionTimer = 0;
		pauseCount = 0;
	}

	public void IncreaseDifficulty (int amount = 1) {
		currentDifficultyLevel += amount;
	}

	public void ResetDifficulty () {
		currentDifficultyLevel = 0;
	}

	private void RandomlyGenerateDistractions () {
		CancelAnyDistractions ();

		distractionTimer = Random.Range (5f, 8.0f);
		// The integer Range excludes its maximum. At difficulty 0, 1 or 2 the max is 1 or less, so
		// the result is 1. At difficulty 4 the max is 4, giving 1 to 3.
		distractionsToFire = Mathf.Min(6, Random.Range (1, (int)(1f + (currentDifficultyLevel - 1) * distractionAmountMultiplier)));

		ChangeState (DistractionTimerState.WaitingForDistraction);
	}

	private void TriggerDistractions (int amount) {
		bool shouldDistract = true;

		bool realDistractionPicked = false;

		// With a 15% chance, every student in the batch fakes.
		if (Random.value < chanceForNoDistraction) {
			shouldDistract = false;
		}

		Debug.Log("Should it distract? " + shouldDistract);


		// specialDistractionChance is 0, so with Random.value in [0,1) this branch is never taken.
		if (Random.value < specialDistractionChance) {
			Singleton<OpponentController>.instance.TriggerDistraction(!shouldDistract);
		} else {
			// Create a copy of our duplicate list to not remove original values
			List<int> tempSelectionList = new List<int>(selectionList);

			for (int i = 0; i < amount; i++) {
				if (tempSelectionList.Count > 0) {
					// Pick a random student to distract
					int randomIndex = Random.Range (0, tempSelectionList.Count);
					int randomStudentIndex = tempSelectionList[randomIndex];

					// Then remove it from the selection list of this generation
					tempSelectionList.RemoveAt(randomIndex);

					Distraction randomStudent = allDistractions[randomStudentIndex];
					// Trigger the distraction on that student
					if (randomStudent != null) {
						// Only the first student picked acts out for real. The rest fake, so at
						// most one real distraction happens per batch.
						bool shouldThisObjectDistract = shouldDistract && !realDistractionPicked;
						randomStudent.TriggerDistraction(!shouldThisObjectDistract);

						if (shouldThisObjectDistract) {
							realDistractionPicked = true;
						}
					}
				}
			}
		}

		// Every batch schedules the next one, which keeps the cycle going until EndRound cancels
		// it.
		RandomlyGenerateDistractions ();
	}
}
