/*
 * Raises a static event whenever an object tagged bola collides with this object.
 */
using System;
using UnityEngine;

public class PostDetector : MonoBehaviour
{
  public static event Action OnPostDetected = delegate {};

  private void OnCollisionEnter(Collision collision)
  {
    if (collision.gameObject.tag == "bola")
    {
      PostDetector.OnPostDetected();
    }
  }
}
