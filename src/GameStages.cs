/// <summary>
/// Stages in order; GameMath multiplies the value by 1000 for required experience: Calle 0,
/// PrimeraDivision 1000.
/// </summary>
public enum GameStages {
    Calle,
    PrimeraDivision
}
