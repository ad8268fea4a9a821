/// <summary>
/// A mission's limit. PhaseInformationPanelController uses its order to pick constraint icons.
/// </summary>
public enum MissionConstraintType {
    None,
    Attempts,
    Time
}
