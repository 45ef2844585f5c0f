/*
 * Handles the eat action from a UI button or the Z, X or C keys. During a round, the player is
 * caught if the teacher is turned around; otherwise the player eats and the counter goes up by
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EatButton : MonoBehaviour {
	public Button eatButton;

	// Use this for initialization
	void Start () {
		eatButton.onClick.AddListener (ButtonPressed);
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Z) || Input.GetKeyDown (KeyCode.X) || Input.GetKeyDown (KeyCode.C)) {
			ButtonPressed ();
		}
	}

	private void ButtonPressed () {

		 
		// Presses outside the InRound state do nothing.
		if (Singleton<RoundController>.instance.CurrentState == RoundState.InRound) {
			if (Singleton<TeacherController>.instance.CurrentState == TeacherState.TurnedAround) {
				// You loser!
				Singleton<TeacherController>.instance.CatchStudent();
			} else {
				// Your winner!
				Singleton<PlayerController>.instance.Eat();
				Singleton<CounterScript>.instance.Increase(1);
			}
		}
	}
}
