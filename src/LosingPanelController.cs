/*
 * Drives the game-over panel. Show activates it, locks exit and retry, refreshes friend scores and
 * opens the retry panel a quarter second later. Awake wires up the retry panel, leaderboard and ad
 * events, and OnDestroy unhooks them, checking the retry panel and manager for null first. The
 * retry panel's money and video choices become this class's resume events. A video choice, a video
 * error or skip, or the retry panel's timeout unlocks exit and retry, while a money choice leaves
 * them locked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LosingPanelController : MonoBehaviour {
    /// <summary>
    /// Each event starts with an empty handler, so raising it never needs a null check.
    /// </summary>
    public event System.Action OnExitButtonPressed = () => {};
    public event System.Action OnRetryButtonPressed = () => {};
    public event System.Action OnRetryPanelDissapear = () => {};

    public event System.Action OnResumeByMoneyRequested = () => {};
    public event System.Action OnResumeByVideoRequested = () => {};


    [SerializeField]
    private LosingPanelFacebookItem[] facebookItemList;

    [SerializeField]
    private RetryPanelController retryPanel;
    public RetryPanelController RetryPanel {
        get {
            return retryPanel;
        }
    }

    [SerializeField]
    private ConfirmationPanelController confirmationPanel;

    [SerializeField]
    private Button exitButton;

    [SerializeField]
    private Button retryButton;


    public void Hide() {
        this.gameObject.SetActive(false);
    }

    public void Show() {
        this.gameObject.SetActive(true);

        // These stay locked until OnRetryDissapear, RetryPanelVideoRequested or OnVideoError
        // unlocks them.
        exitButton.interactable = false;
        retryButton.interactable = false;

        UpdateFacebookPanel();

        StartCoroutine(ShowRetry());
    }

    public void UpdateFacebookPanel() {
        // When logged in, rows are blanked before the request so earlier values don't linger while
        // it runs. When logged out, the placeholder points from Awake stay.
        if (Singleton<FacebookManager>.Instance.LoggedIn) {
            foreach (var item in facebookItemList) {
                item.SetProfilePicture(null);
                item.SetPoints(0);
            }
            Singleton<FacebookManager>.Instance.RequestLeaderboards();
        }
    }

    private void Awake() {
        //Muestra puntitos aleatorios mientras se baja bien la info
        float score = 1.5f;
        // Placeholder inputs step down from 1.5 by 0.166 per row (1.5, 1.334, 1.168 and so on), so
        // each lower row gets a smaller value passed to PlausibleScore.
        foreach (var item in facebookItemList) {
            item.SetPoints(GameMath.PlausibleScore(score));
            score -= 0.166f;
        }

        retryPanel.OnRetryByMoneyRequested += RetryPanelMoneyRequested;
        retryPanel.OnRetryByVideoRequested += RetryPanelVideoRequested;
        retryPanel.OnDissapear5seconds += OnRetryDissapear;

        // Success and update share one handler, because both only recopy the current Leaderboards.
        Singleton<FacebookManager>.Instance.OnRequestLeaderboardsSuccess += OnRequestLeaderboardsUpdate;
        Singleton<FacebookManager>.Instance.OnRequestLeaderboardsUpdate += OnRequestLeaderboardsUpdate;

        AdsManager.OnVideoError += OnVideoError;
        // A skipped video is handled like a failed one: buttons unlock and the retry panel hides.
        AdsManager.OnVideoSkipped += OnVideoError;
    }

    private void OnDestroy() {
        if(retryPanel != null) {
            retryPanel.OnRetryByMoneyRequested -= RetryPanelMoneyRequested;
            retryPanel.OnRetryByVideoRequested -= RetryPanelVideoRequested;
            retryPanel.OnDissapear5seconds -= OnRetryDissapear;
        }
        FacebookManager facebookManager = Singleton<FacebookManager>.Instance;
        if(facebookManager != null) {
            facebookManager.OnRequestLeaderboardsSuccess -= OnRequestLeaderboardsUpdate;
            facebookManager.OnRequestLeaderboardsUpdate -= OnRequestLeaderboardsUpdate;
        }

        AdsManager.OnVideoError -= OnVideoError;
        AdsManager.OnVideoSkipped -= OnVideoError;
    }

    public void ExitButtonPressed() {
        confirmationPanel.Show();

        // Handlers are added on each open and removed by whichever answer comes, so one answer is
        // handled per open.
        confirmationPanel.OnYesPressed += ConfirmExit;
        confirmationPanel.OnNoPressed += CancelExit;
    }

    public void RetryButtonPressed() {
        OnRetryButtonPressed();
    }

    private IEnumerator ShowRetry() {
        yield return new WaitForSeconds(0.25f);
        retryPanel.Show();
    }

    /// <summary>
    /// The exit event is raised before the confirmation panel hides and its handlers are removed.
    /// </summary>
    private void ConfirmExit() {
        OnExitButtonPressed();
        confirmationPanel.Hide();
        confirmationPanel.OnYesPressed -= ConfirmExit;
        confirmationPanel.OnNoPressed -= CancelExit;
    }

    private void CancelExit() {
        confirmationPanel.Hide();

        confirmationPanel.OnYesPressed -= ConfirmExit;
        confirmationPanel.OnNoPressed -= CancelExit;
    }

    private void RetryPanelMoneyRequested() {
        // Exit and retry stay locked on this path, unlike the video path.
        retryPanel.Hide();
        OnResumeByMoneyRequested();
    }

    private void RetryPanelVideoRequested() {
        exitButton.interactable = true;
        retryButton.interactable = true;

        retryPanel.Hide();
        OnResumeByVideoRequested();
    }

    private void OnRequestLeaderboardsUpdate() {
        FacebookLeaderboards leaderBoards = Singleton<FacebookManager>.Instance.Leaderboards;
        // FakeLeaderboards is applied to the list before its entries are copied into rows.
        GameMath.FakeLeaderboards(leaderBoards);

        // Only the smaller count is filled. For example, 6 rows and 3 entries fill rows 0 to 2,
        // and rows 3 to 5 keep their blanked or placeholder values.
        int count = Mathf.Min(facebookItemList.Length, leaderBoards.Count);
        for (int i = 0; i < count; i++) {
            var panelItem = facebookItemList[i];
            var entry = leaderBoards[i];
            panelItem.SetProfilePicture(entry.User.ProfilePicture);
            // The score is cast to int before display.
            panelItem.SetPoints((int)entry.Score.ScoreValue);
        }
    }

    private void OnRetryDissapear() {
        exitButton.interactable = true;
        retryButton.interactable = true;
        OnRetryPanelDissapear();
    }

    private void OnVideoError() {
        exitButton.interactable = true;
        retryButton.interactable = true;
        retryPanel.Hide();
    }
}
