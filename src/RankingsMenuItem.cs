/*
 * Drives the rankings screen of a multi-screen menu. Entering the screen slides the panel in and,
 * for a logged-in Facebook user, requests leaderboards; exiting slides it out. FacebookManager
 * events link the steps: a login success rechecks the status, a leaderboards success rebuilds the
 * table, and a leaderboards update fills names and pictures into the rows that rebuild created.
 * The success handler is attached on each check and removes itself after rebuilding, while the
 * other two handlers stay attached from Awake until OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Extensions.UnityEngine;

public class RankingsMenuItem : MonoBehaviour, MultiscreenMenuItem {

    public GameObject globalRankingsDisplay;
    public GameObject facebookRankingsDisplay;
    public GameObject facebookButton;

    public Transform globalRankingsHolder, facebookRankingsHolder;

    public RankingsTableEntry globalRankingsEntry, facebookRankingsEntry;

    public RectTransform slidingPanel;
    public AnimationCurve panelEnteringCurve = new AnimationCurve ();
    public AnimationCurve panelExitingCurve = new AnimationCurve ();
    public float panelSlidingTime = 1.0f;

    /// <summary>
    /// Filled by OnRequestLeaderboardsSuccess with the ranked rows only, not the header, and null
    /// until that handler first runs.
    /// </summary>
    private List<RankingsTableEntry> facebookRankingsTableEntryList;

    public void Awake() {
        FacebookManager.Instance.OnLoginSuccess += OnLoginSuccess;
        FacebookManager.Instance.OnRequestLeaderboardsUpdate += OnRequestLeaderboardsUpdate;
    }

    public void OnDestroy() {
        // The success handler is removed here too, in case a request was still pending when this
        // object was destroyed.
        if (FacebookManager.Instance != null) {
            FacebookManager.Instance.OnLoginSuccess -= OnLoginSuccess;
            FacebookManager.Instance.OnRequestLeaderboardsUpdate -= OnRequestLeaderboardsUpdate;
            FacebookManager.Instance.OnRequestLeaderboardsSuccess -= OnRequestLeaderboardsSuccess;
        }
    }

    #region MultiscreenMenuItem implementation

    public void OnEnter() {
        CheckFacebookStatus();
        StartCoroutine(ShowMenu());
    }

    public void OnExit() {
        StartCoroutine(HideMenu());
    }

    /// <summary>
    /// The success handler is attached before the request is sent, so that the response is caught.
    /// </summary>
    void CheckFacebookStatus() {
        if (Singleton<FacebookManager>.Instance.LoggedIn) {
            facebookRankingsDisplay.SetActive(true);
            facebookButton.SetActive(false);
            FacebookManager.Instance.OnRequestLeaderboardsSuccess += OnRequestLeaderboardsSuccess;
            FacebookManager.Instance.RequestLeaderboards();
        } else {
            facebookRankingsDisplay.SetActive(false);
            facebookButton.SetActive(true);
        }
    }

    #endregion

    /// <summary>
    /// Moves both margins from 0 toward -1000 as the exit curve goes from 0 to 1. With
    /// panelSlidingTime 1.0 at 60 frames a second, normalizedTime grows by about 0.0167 a frame, so
    /// the slide lasts about 60 frames.
    /// </summary>
    IEnumerator HideMenu() {
        float normalizedTime = 0.0f;
        float animTimeInversed = 1.0f / panelSlidingTime;
        while (normalizedTime < 1.0f) {
            float interpolatedTime = panelExitingCurve.Evaluate(normalizedTime);
            float positionValue = - interpolatedTime * 1000.0f;
            slidingPanel.SetBottomMargin(positionValue);
            slidingPanel.SetTopMargin(positionValue);
            normalizedTime += Time.deltaTime * animTimeInversed;
            yield return null;
        }
    }

    IEnumerator ShowMenu() {
        float normalizedTime = 0.0f;
        float animTimeInversed = 1.0f / panelSlidingTime;
        while (normalizedTime < 1.0f) {
            float interpolatedTime = panelEnteringCurve.Evaluate(normalizedTime);
            // A curve value of 0 gives -1000 and a value of 1 gives 0, which is the rest position.
            float positionValue = (interpolatedTime - 1.0f) * 1000.0f;
            slidingPanel.SetBottomMargin(positionValue);
            slidingPanel.SetTopMargin(positionValue);
            normalizedTime += Time.deltaTime * animTimeInversed;
            yield return null;
        }
        // The loop stops before it evaluates the point 1, so the margins are set to 0 here so that
        // the panel lands exactly.
        slidingPanel.SetBottomMargin(0.0f);
        slidingPanel.SetTopMargin(0.0f);
    }

    private void OnLoginSuccess() {
        CheckFacebookStatus();
    }

    private void OnRequestLeaderboardsSuccess() {
        // Old rows are destroyed and the list is replaced, so repeated successes do not stack
        // rows.
        facebookRankingsHolder.DestroyChildren();
        facebookRankingsTableEntryList = new List<RankingsTableEntry>();
        FacebookLeaderboards fbLeaderboards = FacebookManager.Instance.Leaderboards;

        // The header is a copy of the entry prefab that shows only the localized name title.
        RankingsTableEntry headerEntry = Instantiate(facebookRankingsEntry);
        headerEntry.SetField(RankingsTableFields.UserName, Localization.GetString("RankingTitle.Name"));
        headerEntry.transform.SetParent(facebookRankingsHolder);
        headerEntry.transform.SetPositionZ(0.0f, TransformSpace.Local);
        headerEntry.transform.localScale = Vector3.one;

        int position = 1;
        foreach (FacebookLeaderboardsEntry entry in fbLeaderboards) {
            var rankingEntry = Instantiate(facebookRankingsEntry);
            facebookRankingsTableEntryList.Add(rankingEntry);
            rankingEntry.UserId = entry.User.Id;
            rankingEntry.SetField(RankingsTableFields.Position, position.ToString());
            // Three values are read from the single Score. The argument pairs (0,19), (19,20) and
            // (39,25) follow one another: each first number is the sum of the pair before it.
            rankingEntry.SetField(RankingsTableFields.ExperiencePoints, entry.Score.GetBytes(39, 25).ToString());
            rankingEntry.SetField(RankingsTableFields.Goals, entry.Score.GetBytes(19, 20).ToString());
            rankingEntry.SetField(RankingsTableFields.Matches, entry.Score.GetBytes(0, 19).ToString());
            rankingEntry.transform.SetParent(facebookRankingsHolder);
            rankingEntry.transform.SetPositionZ(0.0f, TransformSpace.Local);
            rankingEntry.transform.localScale = Vector3.one;
            ++position;
        }
        FacebookManager.Instance.OnRequestLeaderboardsSuccess -= OnRequestLeaderboardsSuccess;
    }

    private void OnRequestLeaderboardsUpdate() {
        foreach (RankingsTableEntry entry in facebookRankingsTableEntryList) {
            string userId = entry.UserId;
            // Rows whose user is not found stay unchanged. The name is replaced, upper-cased, only
            // when a first name exists.
            FacebookUser user = FacebookManager.Instance.Leaderboards.UserFromId(userId);
            if (user != null) {
                entry.pictureImage.texture = user.ProfilePicture;
                if (user.FirstName != null) {
                    entry.userNameText.text = user.FirstName.ToUpperInvariant();
                }
            }
        }
    }
}
