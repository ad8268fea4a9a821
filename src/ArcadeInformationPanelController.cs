/*
 * Extends the base panel's Show by giving each mission text the description of the mission at the
 * same index, upper-cased invariantly, or an empty string when that mission is null.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcadeInformationPanelController : InformationPanelController {
    // One text per arcade mission.
    [SerializeField] private Text[] missionTextList;

    public override void Show() {
        base.Show();

        MissionManager missionManager = Singleton<GameManager>.Instance.MissionManager;
        for (int i = 0; i < missionTextList.Length; i++) {
            Mission mission = missionManager[i];
            missionTextList[i].text = mission != null ? mission.GetDescription().ToUpperInvariant() : string.Empty;
        }
    }
}
