/*
 * Which boosters the player holds, ready to use from the booster panel. Saved with
 * GamePersistentData.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable, with each flag in a private SerializeField field, so Unity's serializer stores the
/// eight bools; it does not serialize the public properties, which only wrap them.
/// </summary>
[Serializable]
public class BoosterStatus
{
    /// <summary>
    /// Every flag starts false, so a freshly created BoosterStatus holds no booster.
    /// </summary>
    [SerializeField]
    private bool doubleMoneyActive;

    [SerializeField]
    private bool doubleSwipeActive;

    [SerializeField]
    private bool extraTime15Active;

    [SerializeField]
    private bool extraTime25Active;

    [SerializeField]
    private bool extraTry1Active;

    [SerializeField]
    private bool extraTry3Active;

    [SerializeField]
    private bool magnetActive;

    [SerializeField]
    private bool superForceActive;

    /// <summary>
    /// Each property only gets or sets its field, with no validation, saving or notice to other
    /// objects, so true or false can be written at any time.
    /// </summary>
    public bool DoubleMoneyActive
    {
        get { return this.doubleMoneyActive; }
        set { this.doubleMoneyActive = value; }
    }

    public bool DoubleSwipeActive
    {
        get { return this.doubleSwipeActive; }
        set { this.doubleSwipeActive = value; }
    }

    public bool ExtraTime15Active
    {
        get { return this.extraTime15Active; }
        set { this.extraTime15Active = value; }
    }

    public bool ExtraTime25Active
    {
        get { return this.extraTime25Active; }
        set { this.extraTime25Active = value; }
    }

    public bool ExtraTry1Active
    {
        get { return this.extraTry1Active; }
        set { this.extraTry1Active = value; }
    }

    public bool ExtraTry3Active
    {
        get { return this.extraTry3Active; }
        set { this.extraTry3Active = value; }
    }

    public bool MagnetActive
    {
        get { return this.magnetActive; }
        set { this.magnetActive = value; }
    }

    /// <summary>
    /// A flag stays true until some caller sets it back to false; nothing here clears it on use.
    /// </summary>
    public bool SuperForceActive
    {
        get { return this.superForceActive; }
        set { this.superForceActive = value; }
    }
}
