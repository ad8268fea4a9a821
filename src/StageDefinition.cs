/*
 * The assets of one stage, filled in GameManager's inspector list: the scene prefab built around
 * the goal, the barrier, goalkeeper and drone that missions may ask for, the stage icon and the
 * ambient sound with its volume. Key is the stage key of the Stages data file.
 */
using System;
using UnityEngine;

[Serializable]
public class StageDefinition
{
    [SerializeField]
    private string key;

    [SerializeField]
    private GameObject scenePrefab;

    [SerializeField]
    private GameObject barrierPrefab;

    [SerializeField]
    private GameObject goalkeeperPrefab;

    [SerializeField]
    private Drone dronePrefab;

    [SerializeField]
    private Sprite icon;

    [SerializeField]
    private AudioClip ambientClip;

    [SerializeField]
    private float ambientClipVolume = 1f;

    public string Key
    {
        get { return this.key; }
    }

    public GameObject ScenePrefab
    {
        get { return this.scenePrefab; }
    }

    public GameObject BarrierPrefab
    {
        get { return this.barrierPrefab; }
    }

    public GameObject GoalkeeperPrefab
    {
        get { return this.goalkeeperPrefab; }
    }

    public Drone DronePrefab
    {
        get { return this.dronePrefab; }
    }

    public Sprite Icon
    {
        get { return this.icon; }
    }

    public AudioClip AmbientClip
    {
        get { return this.ambientClip; }
    }

    public float AmbientClipVolume
    {
        get { return this.ambientClipVolume; }
    }
}
