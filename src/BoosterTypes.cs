/// <summary>
/// Kinds of booster; the tutorial builds DoubleSwipe and SuperForce booster prefabs.
/// </summary>
public enum BoosterTypes {
    DoubleMoney,
    DoubleSwipe,
    SuperForce,
    ExtraTime,
    ExtraTry,
    ExtraTime25,
    ExtraTry3,
    Magnet
}
