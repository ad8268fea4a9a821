/*
 * Runs the end-of-level winning panel. Show resets the winning, podium, stage and coming-soon
 * canvas groups, then a coroutine waits winningStayTime, raises OnPubliShow, crossfades from the
 * winning group to the podium group and counts experience and money up from zero. The targets are
 * read only when the counters start, after the crossfade and a half-second pause. ContinuePressed
 * may replace the podium with a one-time coming-soon or stage-unlocked slide, remembered through
 * PlayerPrefs keys, and raises OnContinuePressed only when neither slide appeared. FacebookManager
 * login and leaderboard events, subscribed in Awake and removed in OnDestroy, switch the login and
 * share buttons and fill the user icons.
 */
using UnityEngine;
using System;
using System.Collections;
using Extensions.System.Numeric;
using Extensions.System.SequentialArray;

public class WinningPanelController : MonoBehaviour
{
    /// <summary>
    /// Value the experience counter ends on; DoCrossfade reads it when the counters start.
    /// </summary>
    private int experienceTarget;
    /// <summary>
    /// Value the money counter ends on, stored through SetMoneyToGain.
    /// </summary>
    private int moneyTarget;

    /// <summary>
    /// Each event starts with an empty handler, so raising it needs no null check even when nothing
    /// has subscribed.
    /// </summary>
    public event Action OnContinuePressed = () => {};
    public event Action OnRestartPressed = () => {};
    public event Action OnExitPressed = () => {};
    public event Action OnNextStagePressed = () => {};
    public event Action OnPubliShow = () => {};

    /// <summary>
    /// Measured with scaled time in DoCrossfade, while the crossfade and the counters advance with
    /// unscaled time.
    /// </summary>
    public float winningStayTime = 4.0f;
    public float transitionTime = 1.0f;

    public CanvasGroup winningGroup;
    public CanvasGroup podiumGroup;
    public CanvasGroup stageGroup;
    public CanvasGroup comingSoonGroup;
    public AudioClip moneditas;

    public Sprite unlitStarSprite;
    public Sprite litStarSprite;

    public UnityEngine.UI.Image[] starImageList;
    public UnityEngine.UI.Text[] missionTextList;

    [SerializeField]
    private UnityEngine.UI.Button loginButton;
    [SerializeField]
    private UnityEngine.UI.Button shareButton;
    [SerializeField]
    private GameObject starsDisplay;
    public FacebookUserIcon[] facebookUserIconList;

    public UnityEngine.UI.Image stageLogo;
    public UnityEngine.UI.Text experienceText;
    public UnityEngine.UI.Text moneyText;

    /// <summary>
    /// Restores the interactivity flags that Show also sets at its start; the alphas are left for
    /// Show to reset.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        winningGroup.interactable = true;
        winningGroup.blocksRaycasts = true;
        podiumGroup.interactable = false;
        podiumGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// Lights the first litStarNumber images: 2 with three images gives lit, lit, unlit; zero or
    /// less lights none and a value above the length lights all.
    /// </summary>
    public void SetLitStars(int litStarNumber)
    {
        for (int i = 0; i < starImageList.Length; i++)
        {
            starImageList[i].sprite = 
                (i < litStarNumber) ?
                litStarSprite :
                unlitStarSprite;
        }
    }

    /// <summary>
    /// Out-of-range indices are ignored; completed missions get a pale yellow and the rest gray.
    /// </summary>
    public void SetMissionCompletedColor(int index, bool completedColor)
    {
        if (missionTextList.IndexInRange(index))
        {
            missionTextList[index].color =
                completedColor ?
                    new Color(1, 1, 0.5f) :
                    Color.gray;
        }
    }

    /// <summary>
    /// Out-of-range indices are ignored; the text is upper-cased with invariant culture rules.
    /// </summary>
    public void SetMissionText(int index, string text)
    {
        if (missionTextList.IndexInRange(index))
        {
            missionTextList[index].text =
                text.ToUpperInvariant();
        }
    }

    public void SetStarDisplayActive(bool active)
    {
        starsDisplay.SetActive(active);
    }

    public void SetExperienceToGain(int experiencePoints)
    {
        experienceTarget = experiencePoints;
    }

    public void SetMoneyToGain(int money)
    {
        moneyTarget = money.ClampTo(0, 9999);
    }

    public void Show()
    {
        // Reset mission texts.
        foreach (var missionText in missionTextList)
        {
            // Every mission text is hidden here; SetMissionText and SetMissionCompletedColor
            // change only text and color, not visibility.
            missionText.gameObject.SetActive(false);
        }

        // Play animation synced with horn sound effect.
        Animator animator = GetComponent<Animator>();
        // The Animator is optional; layer 0 plays the logo and layer 1 the horns at the same time.
        if (animator != null)
        {
            animator.Play("Logo showing", 0);
            animator.Play("Horns playing", 1);
        }

        // Empty user icon texts.
        foreach (var userIcon in facebookUserIconList)
        {
            // Leaderboard icons lose their foreground text; pictures and positions are filled
            // later by OnRequestLeaderBoardsEvent.
            userIcon.SetForegroundText(String.Empty);
        }

        // Reset canvas groups.
        winningGroup.alpha = 1.0f;
        winningGroup.interactable = true;
        winningGroup.blocksRaycasts = true;

        podiumGroup.alpha = 0.0f;
        podiumGroup.interactable = false;
        podiumGroup.blocksRaycasts = false;

        stageGroup.alpha = 0.0f;
        stageGroup.interactable = false;
        stageGroup.blocksRaycasts = false;

        // Reset coming soon canvas group.
        comingSoonGroup.alpha = 0.0f;
        comingSoonGroup.interactable = false;
        comingSoonGroup.blocksRaycasts = false;

        // Activation comes before StartCoroutine because Unity cannot start a coroutine on an
        // inactive GameObject.
        gameObject.SetActive(true);

        StartCoroutine(DoCrossfade());
    }

    private void ShowControls()
    {
        // Exactly one button shows: login while logged out, share while logged in.
        loginButton.gameObject.SetActive(!FacebookManager.Instance.LoggedIn);
        shareButton.gameObject.SetActive(FacebookManager.Instance.LoggedIn);
    }

    public void ContinuePressed()
    {
        // Any slide shown below keeps the player on the panel instead of raising
        // OnContinuePressed; a later press runs these checks again with the keys now set.
        bool stageNotification = false, commingSoonSlide = false;

        // The coming-soon slide applies only when there is no next stage and the current phase
        // index is 12, and only once, since its PlayerPrefs key persists after it is shown.
        if (GameManager.Instance.NextStage == null && GameManager.Instance.CurrentPhase.Index == 12)
        {
            string commingSoonKey = "StageNotification.CommingSoon";
            if (!PlayerPrefs.HasKey(commingSoonKey))
            {
                winningGroup.alpha = 0.0f;
                winningGroup.interactable = false;
                winningGroup.blocksRaycasts = false;

                podiumGroup.alpha = 0.0f;
                podiumGroup.interactable = false;
                podiumGroup.blocksRaycasts = false;

                comingSoonGroup.alpha = 1.0f;
                comingSoonGroup.interactable = true;
                comingSoonGroup.blocksRaycasts = true;

                StartCoroutine(ShowStageLogo());

                PlayerPrefs.SetInt(commingSoonKey, 1);

                commingSoonSlide = true;
            }
        }

        // Each stage with a positive star requirement that the saved star count meets, not
        // purchased and not yet announced, gets a slide; if several qualify in one press, all
        // share stageGroup and stageLogo, so the last one's icon remains while every one is marked
        // as shown.
        foreach (Stage stage in GameManager.Instance.GameProgress.GameStageList)
        {
            if (stage.StarRequirement > 0)
            {
                int localStarCount = GameManager.Instance.GamePersistentData.Stars;
                int nextStarRequirement = stage.StarRequirement;
                string displayKey = String.Format("StageNotification.{0}", stage.Key);

                // Check if this is the first time the stage is shown after
                // unlocking.
                if (!PlayerPrefs.HasKey(displayKey) &&
                    localStarCount >= nextStarRequirement &&
                    !stage.Purchased)
                {
                    winningGroup.alpha = 0.0f;
                    winningGroup.interactable = false;
                    winningGroup.blocksRaycasts = false;

                    podiumGroup.alpha = 0.0f;
                    podiumGroup.interactable = false;
                    podiumGroup.blocksRaycasts = false;

                    stageGroup.alpha = 1.0f;
                    stageGroup.interactable = true;
                    stageGroup.blocksRaycasts = true;

                    StageDefinition stageDefinition = GameManager
                        .Instance
                        .GetStageDefinition(stage.Key);
                    stageLogo.sprite = stageDefinition.Icon;

                    StartCoroutine(ShowStageLogo());

                    PlayerPrefs.SetInt(displayKey, 1);
                    
                    stageNotification = true;
                }
            }
        }

        if (!stageNotification && !commingSoonSlide)
        {
            OnContinuePressed();
        }
    }

    public void ExitPressed()
    {
        OnExitPressed();
    }

    public void LoginPressed()
    {
        FacebookManager.Instance.RequestLogin();
    }

    public void NextStagePressed()
    {
        OnNextStagePressed();
    }

    public void RestartPressed()
    {
        OnRestartPressed();
    }

    public void SharePressed()
    {
        // The localized description is used as a format string whose {0} receives the current
        // points.
        int pointsWon = GameManager.Instance.CurrentPoints;

        string pointsDescription = Localization.GetString("Share.Description");
        string formattedDescription =
            String.Format(pointsDescription, pointsWon);

        FacebookManager.Instance.RequestShareStory(
            Localization.GetString("Share.Title"),
            formattedDescription,
            new Uri(
                "https://game-page.example/"),
            null);
    }

    /// <summary>
    /// Raises OnContinuePressed directly, skipping the slide checks of ContinuePressed.
    /// </summary>
    public void StayPressed()
    {
        OnContinuePressed();
    }

    /// <summary>
    /// Each subscription here is removed in OnDestroy; one handler serves both the leaderboard
    /// success and update events.
    /// </summary>
    private void Awake()
    {
        FacebookManager.Instance.OnLoginSuccess += OnLoginSuccess;
        FacebookManager.Instance.OnRequestLeaderboardsSuccess +=
            OnRequestLeaderBoardsEvent;
        FacebookManager.Instance.OnRequestLeaderboardsUpdate +=
            OnRequestLeaderBoardsEvent;

        ShowControls();
        
        // When already logged in, leaderboards are requested at once so the icons fill without
        // waiting for a new login.
        if (FacebookManager.Instance.LoggedIn)
        {
            FacebookManager.Instance.RequestLeaderboards();
        }
    }

    private void OnDestroy()
    {
        // For some reason sometimes the instance is null.
        if (FacebookManager.Instance != null)
        {
            FacebookManager.Instance.OnLoginSuccess -= OnLoginSuccess;
            FacebookManager.Instance.OnRequestLeaderboardsSuccess -=
                OnRequestLeaderBoardsEvent;
            FacebookManager.Instance.OnRequestLeaderboardsUpdate -=
                OnRequestLeaderBoardsEvent;
        }
    }

    private IEnumerator DoCrossfade()
    {
        float waitTime = 0.0f;
        while (waitTime < winningStayTime)
        {
            waitTime += Time.deltaTime;
            yield return null;
        }

        OnPubliShow();

        // Swap panel interactibility
        winningGroup.interactable = false;
        winningGroup.blocksRaycasts = false;
        podiumGroup.interactable = true;
        podiumGroup.blocksRaycasts = true;

        float normalizedTime = 0.0f;
        // With transitionTime 1.0 the rate is 1 per second, so at 60 fps normalizedTime grows by
        // about 0.0167 per frame; a transitionTime of 0 gives infinity and ends the fade after one
        // frame.
        float inverseTotalTime = 1.0f / transitionTime;

        while (normalizedTime < 1.0f)
        {
            winningGroup.alpha = 1.0f - normalizedTime;
            podiumGroup.alpha = normalizedTime;

            normalizedTime += Time.unscaledDeltaTime * inverseTotalTime;
            yield return null;
        }

        // The loop stops with normalizedTime at or past 1 before assigning it, so the end alphas
        // are set exactly here.
        winningGroup.alpha = 0.0f;
        podiumGroup.alpha = 1.0f;

        // WaitForSeconds counts scaled time, unlike the fade above, so a time scale of zero would
        // hold the counters back.
        yield return new WaitForSeconds(0.5f);

        const float duration = 1.5f;

        // Both counters run side by side for 1.5 seconds, and each plays the coin clip as it
        // starts.
        StartCoroutine(RunCounter(experienceText, 0, experienceTarget, duration));
        StartCoroutine(RunCounter(moneyText, 0, moneyTarget, duration));
    }

    private IEnumerator RunCounter(
        UnityEngine.UI.Text counterText,
        int startValue, int targetValue, float totalSeconds)
    {
        float normalizedTime = 0.0f;
        float inverseTotalTime = 1.0f / totalSeconds;

        AudioManager.Instance.PlaySoundEffect(this.moneditas);

        while (normalizedTime < 1.0f)
        {
            // The cast truncates: with target 100, normalizedTime 0.5 shows +50 and 0.999 shows
            // +99, so the exact target appears only after the loop.
            int currentValue =
                (int) Mathf.Lerp(startValue.ToFloat(),
                                 targetValue.ToFloat(),
                                 normalizedTime);
            counterText.text = String.Format("+{0}", currentValue);

            normalizedTime += Time.unscaledDeltaTime * inverseTotalTime;
            yield return null;
        }

        counterText.text = String.Format("+{0}", targetValue);
    }

    private IEnumerator ShowStageLogo()
    {
        float normalizedTime = 0.0f;
        // A rate of 1 per second makes the logo scale up from zero and fade in over one second.
        float inverseTotalTime = 1.0f;

        while (normalizedTime < 1.0f)
        {
            stageLogo.transform.localScale = Vector3.one * normalizedTime;
            stageLogo.color = new Color(1.0f, 1.0f, 1.0f, normalizedTime);

            normalizedTime += Time.unscaledDeltaTime * inverseTotalTime;
            yield return null;
        }

        stageLogo.transform.localScale = Vector3.one;
        stageLogo.color = Color.white;
    }

    private void OnLoginSuccess()
    {
        ShowControls();

        if (FacebookManager.Instance.LoggedIn)
        {
            FacebookManager.Instance.RequestLeaderboards();
        }
    }

    private void OnRequestLeaderBoardsEvent()
    {
        FacebookLeaderboards leaderboards = FacebookManager.Instance.Leaderboards;

        // Entries fill icons in order up to whichever list is shorter; icons past the
        // leaderboard's count keep what they showed before.
        int iconCount =
            Mathf.Min(facebookUserIconList.Length, leaderboards.Count);
        for (int i = 0; i < iconCount; i++)
        {
            FacebookUserIcon icon = facebookUserIconList[i];
            FacebookLeaderboardsEntry entry = leaderboards[i];

            icon.SetForegroundText(String.Empty);

            // The first three icons get no position number; from the fourth on the one-based rank
            // is shown, so index 3 shows 4.
            if (i < 3)
            {
                icon.SetPositionText(String.Empty);
            }
            else
            {
                icon.SetPositionText((i + 1).ToString());
            }

            icon.SetProfilePicture(entry.User.ProfilePicture);
        }
    }
}
