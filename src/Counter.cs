/*
 * Counts the attempts left and shows them. Every DecrementTry takes one (none in infinity mode,
 * which shows no count); OnZero is raised when the count reaches 0 and OnNegative when it goes
 * below 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour
{
    [SerializeField]
    private Text counterText;

    private int counterValue;
    private bool infinityMode;

    public event Action OnZero = () => { };
    public event Action OnNegative = () => { };

    public int CounterValue
    {
        get { return counterValue; }

        set
        {
            counterValue = value;
            UpdateText();
        }
    }

    public bool InfinityMode
    {
        set
        {
            infinityMode = value;
            UpdateText();
        }
    }

    public void DecrementTry()
    {
        if (infinityMode)
        {
            return;
        }

        CounterValue = counterValue - 1;

        if (counterValue == 0)
        {
            OnZero();
        }
        else if (counterValue < 0)
        {
            OnNegative();
        }
    }

    private void UpdateText()
    {
        counterText.text = infinityMode ? "∞" : Mathf.Max(counterValue, 0).ToString();
    }
}
