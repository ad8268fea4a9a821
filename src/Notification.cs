/*
 * Carries the data for one notification: its kind, booster, achievement, caption and description.
 * Each of these can be set only from code inside the same assembly.
 */
using UnityEngine;
using System;
using Extensions.System.String;
using Extensions.System.Enumerations;

public class Notification {
    #region Public Properties

    public NotificationTypes Type { get; internal set; }
    public BoosterTypes BoosterType { get; internal set; }
    public ArchivementsTypes ArchivementType { get; internal set; }
    public string Caption { get; internal set; }
    public string Description { get; internal set; }

    /// <summary>
    /// Each read builds a new instance with randomly picked enum values and a placeholder caption,
    /// and leaves Description unset.
    /// </summary>
    public static Notification RandomNotification {
        get {
            return new Notification() {
                BoosterType = EnumExtensions.RandomItem<BoosterTypes>(),
                ArchivementType = EnumExtensions.RandomItem<ArchivementsTypes>(),
                Type = EnumExtensions.RandomItem<NotificationTypes>(),
                Caption = StringExtensions.Placeholder(24, 4),
            };
        }
    }

    #endregion
}
