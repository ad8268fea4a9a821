/*
 * Shows the video button on Awake unless the last video was watched at the current stage and phase
 * less than 20 minutes ago, in which case the button's object is deactivated.
 */
using System;
using UnityEngine;

public class VideoButtonController : MonoBehaviour
{
    private void Awake()
    {
        DateTime now = DateTime.Now;
        DateTime lastVideo = 
            GameManager.Instance.LastVideoView;
        TimeSpan timeBetween = (now - lastVideo);

        // For example, a video watched 5 minutes ago gives 15 here, so the button stays hidden;
        // after 20 minutes the value turns negative.
        float timeRemaining = 20f - (float)timeBetween.TotalMinutes;

        string currentStage = 
            GameManager.Instance.CurrentStage.Key;
        int currentPhase = 
            GameManager.Instance.CurrentPhase.Index;

        if(currentStage == GameManager.Instance.LastVideoStage && currentPhase == GameManager.Instance.LastVideoPhase)
        {
            if (timeRemaining < 0)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(true);
        }
    }
}
