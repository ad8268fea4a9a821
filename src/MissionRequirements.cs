/*
 * Serializable set of on/off flags for the scene features a mission set needs. A new instance has
 * every flag off, and MissionManager sets only the flags a generated set uses.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionRequirements
{
  [SerializeField]
  private bool barriers;

  [SerializeField]
  private bool drone;

  [SerializeField]
  private bool goalkeeper;

  [SerializeField]
  private bool pockets;

  [SerializeField]
  private bool targets;

  public MissionRequirements()
  {
  }

  public bool Barriers
  {
    get { return this.barriers; }
    set { this.barriers = value; }
  }

  public bool Drone
  {
    get { return this.drone; }
    set { this.drone = value; }
  }

  public bool GoalKeeper
  {
    get { return this.goalkeeper; }
    set { this.goalkeeper = value; }
  }

  public bool Pockets
  {
    get { return this.pockets; }
    set { this.pockets = value; }
  }

  public bool Targets
  {
    get { return this.targets; }
    set { this.targets = value; }
  }
}
