/*
 * Keeps an integer count and writes it into a UI Text after every change, starting with the
 * initial zero on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CounterScript : Singleton<CounterScript>  {

	public Text counterText;

	private int currentCount = 0;

	public int CurrentCount { get { return currentCount; } }

	// Use this for initialization
	public void Start () {
		UpdateText ();
	}

	private void UpdateText () {
		counterText.text = currentCount.ToString ();
	}

	public void Increase (int amount = 1) {
		currentCount += amount;
		UpdateText ();
	}

	/// <summary>
	/// There is no lower bound, so decreasing past zero shows a negative number.
	/// </summary>
	public void Decrease (int amount = 1) {
		currentCount -= amount;
		UpdateText ();
	}

	public void Reset () {
		currentCount = 0;
		UpdateText ();
	}
}
