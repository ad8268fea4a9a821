/*
 * Keeps the rankings table in step with the login and leaderboard events of the FacebookManager
 * singleton. Each login success and each logout result runs CheckFacebookStatus, which switches
 * between the table and the login button. When logged in, it subscribes once to the leaderboard
 * result and requests it. The result handler rebuilds the rows from scratch and then unsubscribes
 * itself, and later update events fill in names and pictures for the rows already built.
 */
using System.Collections.Generic;
using UnityEngine;
using Extensions.UnityEngine;

// Controls the rankings section of the main menu.
//
// For the time being the ranking display is completely hidden if the player has not logged in.
public class FacebookRankingsController : MonoBehaviour {

  public GameObject facebookRankingsDisplay;
  public Transform facebookRankingsHolder;
  public GameObject facebookButton;

  [SerializeField]
  public FacebookRankingsTableEntry facebookRankingsEntryPrefab;

  /// <summary>
  /// Holds data rows only; the header row is not kept here. It stays null until the first
  /// leaderboard result arrives.
  /// </summary>
  private List<FacebookRankingsTableEntry> facebookRankingsTableEntryList;

  public void Awake() {
    Singleton<FacebookManager>.Instance.OnLoginSuccess += OnLoginSuccess;
    Singleton<FacebookManager>.Instance.OnLogoutError += OnLogoutError;
    Singleton<FacebookManager>.Instance.OnLogoutSuccess += OnLogoutSuccess;
    Singleton<FacebookManager>.Instance.OnRequestLeaderboardsUpdate += OnRequestLeaderboardsUpdate;

    CheckFacebookStatus();
  }

  public void OnDestroy() {
    if (Singleton<FacebookManager>.Instance != null) {
      Singleton<FacebookManager>.Instance.OnLoginSuccess -= OnLoginSuccess;
      Singleton<FacebookManager>.Instance.OnLogoutError -= OnLogoutError;
      Singleton<FacebookManager>.Instance.OnLogoutSuccess -= OnLogoutSuccess;
      Singleton<FacebookManager>.Instance.OnRequestLeaderboardsUpdate -= OnRequestLeaderboardsUpdate;
      // Also removed here in case a requested leaderboard had not arrived before destruction.
      Singleton<FacebookManager>.Instance.OnRequestLeaderboardsSuccess -= OnRequestLeaderboardsSuccess;
    }
  }

  private void CheckFacebookStatus() {
    if (Singleton<FacebookManager>.Instance.LoggedIn) {
      facebookRankingsDisplay.SetActive(true);
      facebookButton.SetActive(false);

      // Paired with the removal at the end of OnRequestLeaderboardsSuccess, so each request adds
      // one handler that fires once.
      Singleton<FacebookManager>.Instance.OnRequestLeaderboardsSuccess += OnRequestLeaderboardsSuccess;
      Singleton<FacebookManager>.Instance.RequestLeaderboards();
    } else {
      facebookRankingsDisplay.SetActive(false);
      facebookButton.SetActive(true);
    }
  }

  private void OnLoginSuccess() {
    CheckFacebookStatus();
  }

  private void OnLogoutError(string error) {
    CheckFacebookStatus();
  }

  private void OnLogoutSuccess() {
    CheckFacebookStatus();
  }

  private void OnRequestLeaderboardsSuccess() {
    // Removes the old rows, header included, before rebuilding.
    facebookRankingsHolder.DestroyChildren();
    facebookRankingsTableEntryList = new List<FacebookRankingsTableEntry>();

    FacebookLeaderboards rankings = Singleton<FacebookManager>.Instance.Leaderboards;
    GameMath.FakeLeaderboards(rankings);

    // Manually add a header.
    FacebookRankingsTableEntry headerEntry = Instantiate<FacebookRankingsTableEntry>(facebookRankingsEntryPrefab);
    headerEntry.SetField(FacebookRankingsTableField.UserName, Localization.GetString("RankingTitle.Name"));
    // SetParent keeps the world transform, so the local Z and scale are reset afterwards to fit
    // the holder.
    headerEntry.transform.SetParent(facebookRankingsHolder);
    headerEntry.transform.SetPositionZ(0f, Extensions.UnityEngine.TransformSpace.Local);
    headerEntry.transform.localScale = Vector3.one;

    // Starts at 1 for the first ranked player; the header row is not numbered.
    int i = 1;
    foreach (FacebookLeaderboardsEntry entry in rankings) {
      FacebookRankingsTableEntry tableEntry = Instantiate<FacebookRankingsTableEntry>(facebookRankingsEntryPrefab);
      facebookRankingsTableEntryList.Add(tableEntry);

      tableEntry.ReferencedUserId = entry.User.Id;

      tableEntry.SetField(FacebookRankingsTableField.Position, i.ToString());
      tableEntry.SetField(FacebookRankingsTableField.TotalPoints, entry.Score.ScoreValue.ToString());

      tableEntry.transform.SetParent(facebookRankingsHolder);
      tableEntry.transform.SetPositionZ(0f, Extensions.UnityEngine.TransformSpace.Local);
      tableEntry.transform.localScale = Vector3.one;
      i++;
    }

    // The handler detaches itself so that a later CheckFacebookStatus does not add a second copy.
    Singleton<FacebookManager>.Instance.OnRequestLeaderboardsSuccess -= OnRequestLeaderboardsSuccess;
  }

  private void OnRequestLeaderboardsUpdate() {
    foreach (FacebookRankingsTableEntry tableEntry in facebookRankingsTableEntryList) {
      string userId = tableEntry.ReferencedUserId;

      // Users not found are skipped, which leaves that row's picture and name as they were; names
      // are shown uppercased with the invariant culture.
      FacebookUser user = Singleton<FacebookManager>.Instance.Leaderboards.UserFromId(userId);
      if (user != null) {
        tableEntry.SetProfilePicture(user.ProfilePicture);
        if (user.FirstName != null) {
          tableEntry.SetField(FacebookRankingsTableField.UserName, user.FirstName.ToUpperInvariant());
        }
      }
    }
  }
}
