/*
 * Acts as a pickup that reacts when an object tagged "bola" enters its trigger collider. It
 * broadcasts its booster type through a static event, plays a pickup sound through the shared
 * AudioManager, and then destroys itself so it can only be collected once.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Booster : MonoBehaviour
{
    public AudioClip sonidoCoger;

    public static event Action<BoosterTypes> OnBoosterTaken;

    public BoosterTypes boosterType;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "bola")
        {
            // The event is static, so every subscriber hears about every pickup from every Booster
            // instance. Listeners tell pickups apart by the type argument.
            OnBoosterTaken(boosterType);

            Singleton<AudioManager>.Instance.PlaySoundEffect(sonidoCoger);

            Destroy(gameObject);
        }
    }

}
