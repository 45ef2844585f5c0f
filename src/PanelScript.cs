/*
 * Button handlers for the round panels. Next round resets the round objects and starts a new
 * round. New game also clears scores and difficulty first. Both then hide every panel.
 */
using UnityEngine;

public class PanelScript : MonoBehaviour {
	public void TriggerNextRound() {
		Singleton<RoundController>.instance.Reset();
		Singleton<RoundController>.instance.StartRound();
		Singleton<PanelController>.instance.HideAll();
	}

	public void TriggerNewGame() {
		Singleton<RoundController>.instance.ResetScore();
		Singleton<RoundController>.instance.Reset();
		Singleton<RoundController>.instance.StartRound();
		Singleton<PanelController>.instance.HideAll();
	}
}
