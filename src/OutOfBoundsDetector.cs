/*
 * Raises a static event whenever an object tagged bola leaves this trigger collider.
 */
using System;
using UnityEngine;

public class OutOfBoundsDetector : MonoBehaviour
{
  public static event Action OnBallOutOfBounds = delegate {};

  private void OnTriggerExit(Collider colliderObject)
  {
    if (colliderObject.gameObject.tag == "bola")
    {
      OutOfBoundsDetector.OnBallOutOfBounds();
    }
  }
}
