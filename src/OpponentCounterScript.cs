/*
 * Keeps the opponent's count and writes it into a UI Text after every change, starting with zero
 * at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentCounterScript : Singleton<OpponentCounterScript>
{

    public Text counterText = null;

    public int CurrentCount
    {
          get { return currentCount; }
    }

    private int currentCount = 0;

    public void Start()
    {
        UpdateText();
    }

    void UpdateText()
    {
        // counterText must be assigned before Start, since every change writes to it.
        counterText.text = currentCount.ToString();
    }

    public void Increase(int amount = 1)
    {
        currentCount += amount;

        UpdateText();
    }

    public void Decrease( int amount = 1 )
    {
        // There is no lower bound, so the count can go negative.
        currentCount -= amount;

        UpdateText();
    }

    public void Reset()
    {
        currentCount = 0;

        UpdateText();
    }

}
