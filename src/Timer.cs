/*
 * Counts a time limit down in game (scaled) time and shows the whole seconds left. It only runs
 * after StartTimer and while not paused; OnTimerEnded is raised once, when the time runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    [SerializeField]
    private Text timeText;

    private float remainingTime;
    private bool started;
    private bool running;
    private bool ended;

    public event Action OnTimerEnded = () => { };

    public void StartTimer(float seconds)
    {
        remainingTime = seconds;
        started = true;
        running = true;
        ended = false;

        UpdateText();
    }

    public void PauseTimer()
    {
        running = false;
    }

    public void ResumeTimer()
    {
        // A timer that was never started (attempts or no limit) stays still.
        if (started && !ended)
        {
            running = true;
        }
    }

    public void ExtendTimer(float seconds)
    {
        if (!ended)
        {
            remainingTime += seconds;
            UpdateText();
        }
    }

    private void Update()
    {
        if (running)
        {
            remainingTime -= Time.deltaTime;

            if (remainingTime <= 0f)
            {
                remainingTime = 0f;
                running = false;
                ended = true;
                UpdateText();

                OnTimerEnded();
            }
            else
            {
                UpdateText();
            }
        }
    }

    private void UpdateText()
    {
        timeText.text = Mathf.CeilToInt(remainingTime).ToString();
    }
}
