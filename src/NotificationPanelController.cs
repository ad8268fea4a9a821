/*
 * Shows booster, achievement and mission notifications one at a time by sliding this panel in from
 * the left, holding it, and sliding it out to the right. The booster, achievement and
 * mission-completed events subscribed in Awake build Notification objects and pass them to Add,
 * which queues them. A single coroutine, guarded by the running flag, drains the queue, so items
 * added while it runs join the ongoing sequence. CancelAllNotifications empties the queue and
 * stops the coroutine, leaving the panel wherever it was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Extensions.UnityEngine;
using UnityEngine;
using UnityEngine.UI;

public class NotificationPanelController : MonoBehaviour
{
    [SerializeField]
    private BoosterNotificationController boosterNotification;

    [SerializeField]
    private MissionNotificationController missionNotification;

    [SerializeField]
    private ArchivementsNotification archivementNotification;

    private RectTransform rectTransform;

    private Queue<Notification> notificationQueue = new Queue<Notification>();
    /// <summary>
    /// True while ShowQueuedNotifications is draining the queue; it keeps Add from starting a
    /// second coroutine that would move the same panel at the same time.
    /// </summary>
    private bool running;

    public AnimationCurve interpolationCurve =
        new AnimationCurve(new Keyframe(0f, 0f),
                           new Keyframe(1f, 1f));

    public float slidingTime = 0.6666f;
    public float stayTime = 1.3333f;

    public void Add(Notification notification)
    {
        notificationQueue.Enqueue(notification);

        if (!running)
        {
            StartCoroutine(ShowQueuedNotifications());
        }
    }

    /// <summary>
    /// The whole batch is enqueued before the running check, so a batch starts at most one
    /// coroutine; an empty batch still starts it when idle, and it then finds the queue empty and
    /// clears running at once.
    /// </summary>
    public void Add(IEnumerable<Notification> notificationList)
    {
        foreach (var notification in notificationList)
        {
            notificationQueue.Enqueue(notification);
        }

        if (!running)
        {
            StartCoroutine(ShowQueuedNotifications());
        }
    }

    /// <summary>
    /// Stopping all coroutines aborts any slide mid-way, so the panel keeps its current x position;
    /// running is reset here because the coroutine's own reset at its end never runs.
    /// </summary>
    public void CancelAllNotifications()
    {
        notificationQueue.Clear();
        StopAllCoroutines();
        running = false;
    }

    /// <summary>
    /// OnDestroy removes these same three handlers; without that, the static events would keep
    /// calling into a destroyed panel.
    /// </summary>
    private void Awake()
    {
        Booster.OnBoosterTaken += OnBoosterTaken;
        Archivements.OnArchivementTaken += OnArchivementTaken;
        var missionManager = Singleton<GameManager>.Instance.MissionManager;
        missionManager.OnMissionHasBeenCompleted +=
            OnMissionHasBeenCompleted;

        rectTransform = GetComponent<RectTransform>();

        if (rectTransform == null)
        {
            Debug.LogWarning("¡No se ha podido encontrar el componente RectTransform!");
        }
    }

    private void OnDestroy()
    {
        Booster.OnBoosterTaken -= OnBoosterTaken;
        Archivements.OnArchivementTaken -= OnArchivementTaken;

        // Only the mission manager handler needs the singleton, so only its removal is guarded
        // against a null instance.
        if (Singleton<GameManager>.Instance != null)
        {
            var missionManager = Singleton<GameManager>.Instance.MissionManager;
            missionManager.OnMissionHasBeenCompleted -=
                OnMissionHasBeenCompleted;
        }
    }

    /// <summary>
    /// Hides all three views first so exactly one is visible for a known type, and none for any
    /// other value.
    /// </summary>
    private void ActivateNotificationObject(NotificationTypes notificationType)
    {
        boosterNotification.gameObject.SetActive(false);
        missionNotification.gameObject.SetActive(false);
        archivementNotification.gameObject.SetActive(false);

        switch (notificationType)
        {
            case NotificationTypes.Booster:
                boosterNotification.gameObject.SetActive(true);
                break;
            case NotificationTypes.Archivement:
                archivementNotification.gameObject.SetActive(true);
                break;
            case NotificationTypes.Mission:
                missionNotification.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Per notification: configure the matching view, slide x from -1600 to 0, wait stayTime, slide
    /// from 0 to 1600, then park at -1600.
    /// </summary>
    public IEnumerator ShowQueuedNotifications()
    {
        running = true;

        while (notificationQueue.Count > 0)
        {
            var currentNotification = notificationQueue.Dequeue();

            ActivateNotificationObject(currentNotification.Type);

            switch (currentNotification.Type)
            {
                case NotificationTypes.Booster:
                    boosterNotification.SetAppearance(currentNotification.BoosterType);
                    break;
                case NotificationTypes.Archivement:
                    archivementNotification.SetAppearance(currentNotification.ArchivementType);
                    break;
                case NotificationTypes.Mission:
                    missionNotification.SetCaption(currentNotification.Caption);
                    break;
            }

            var normalizedTime = 0f;
            // Progress per second; with slidingTime 0.6666 at 60 frames per second each frame adds
            // about 0.0167 × 1.5 ≈ 0.025, so a slide takes roughly 40 frames.
            var inverseTotalTime = 1f / slidingTime;

            while (normalizedTime < 1f)
            {
                var interpolatedTime = interpolationCurve.Evaluate(normalizedTime);

                var panelWidth = 1600f;
                // Remaining distance to rest: a curve value of 0.25 gives 0.75 × 1600 = 1200,
                // placing the panel at x = -1200.
                var posX = (1f - interpolatedTime) * panelWidth;

                rectTransform.SetPosX(-posX);

                normalizedTime += Time.deltaTime * inverseTotalTime;

                yield return null;
            }

            rectTransform.SetPosX(0f);

            yield return new WaitForSeconds(stayTime);

            normalizedTime = 0f;
            inverseTotalTime = 1f / slidingTime;

            while (normalizedTime < 1f)
            {
                var interpolatedTime = interpolationCurve.Evaluate(normalizedTime);

                var panelWidth = 1600f;
                var posX = interpolatedTime * panelWidth;

                rectTransform.SetPosX(posX);

                normalizedTime += Time.deltaTime * inverseTotalTime;

                yield return null;
            }

            // Snaps back to the left start so the next notification slides in from the same side
            // instead of from where this one left.
            rectTransform.SetPosX(-1600f);
        }

        running = false;
    }

    /// <summary>
    /// Builds one mission notification per mission, captioned with its description, and adds them
    /// as one batch in the order given.
    /// </summary>
    private void OnMissionHasBeenCompleted(IEnumerable<Mission> missionList)
    {
        var notificationList = new List<Notification>();

        foreach (var mission in missionList)
        {
            var newNotification = new Notification
            {
                Type = NotificationTypes.Mission,
                Caption = mission.GetDescription(),
            };

            notificationList.Add(newNotification);
        }

        Add(notificationList);
    }

    private void OnBoosterTaken(BoosterTypes boosterType)
    {
        var newNotification = new Notification
        {
            Type = NotificationTypes.Booster,
            BoosterType = boosterType
        };

        Add(newNotification);
    }

    private void OnArchivementTaken(ArchivementsTypes archivementType)
    {
        var newNotification = new Notification
        {
            Type = NotificationTypes.Archivement,
            ArchivementType = archivementType
        };

        Add(newNotification);
    }
}
