using UnityEngine;

/// <summary>
/// Un gol detectado: de que tipo fue y donde entro el balon (en coordenadas de mundo).
/// </summary>
public class GoalInfo {
    public GoalTypes Type { get; private set; }
    public Vector3 WorldPosition { get; private set; }

    public GoalInfo(GoalTypes type, Vector3 worldPosition) {
        Type = type;
        WorldPosition = worldPosition;
    }
}
