using System;
using UnityEngine;

public class GoalDetector : MonoBehaviour
{
  [SerializeField]
  private GoalTypes goalType;

  // Raised on every entry; PlaySceneManager counts only the first goal of a shot (goalDetected).
  public static event Action<GoalInfo> OnGoalDetected = delegate {};

  private void OnTriggerEnter(Collider colliderObject)
  {
    if (colliderObject.gameObject.tag == "bola")
    {
      GoalDetector.OnGoalDetected(new GoalInfo(goalType, colliderObject.transform.position));
    }
  }
}
