/*
 * Shows mission descriptions one at a time on a sliding panel. Descriptions arrive through either
 * Add overload or through the MissionManager completion event that Awake subscribes to, and each
 * is stored uppercased in a queue. A single ShowQueuedMissions coroutine takes each queued text,
 * slides the panel in from x = -1600 to 0 along interpolationCurve, holds it for stayTime, then
 * slides it out to +1600 and parks it at -1600. The running flag makes sure only one coroutine
 * drains the queue, and CancelAllAnimations empties the queue and stops the coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Extensions.UnityEngine;

public class AchievedMissionPanelController : MonoBehaviour {

    public Text missionText;

    /// <summary>
    /// Maps normalized slide time to slide progress; the default is a straight line from 0 to 1.
    /// </summary>
    public AnimationCurve interpolationCurve = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,1));

    /// <summary>
    /// Seconds for each slide, in and out; it is used as a divisor.
    /// </summary>
    public float slidingTime = 0.6666f;

    public float stayTime = 2.0f;

    public AudioClip showingClip;

    private RectTransform rectTransform;

    private Queue<string> missionQueue = new Queue<string>();

    /// <summary>
    /// True while ShowQueuedMissions is draining the queue, so Add does not start a second
    /// coroutine.
    /// </summary>
    private bool running;
    
    public void Add(string missionDescription) {
        // While the loop is running, new text is picked up by it, because it checks Count again
        // after each mission.
        missionQueue.Enqueue(missionDescription.ToUpperInvariant());
        if (!running) {
            StartCoroutine(ShowQueuedMissions());
        }
    }

    public void Add(IEnumerable<string> missionDescriptionList) {
        foreach (string description in missionDescriptionList) {
            missionQueue.Enqueue(description.ToUpperInvariant());
        }
        if (!running) {
            StartCoroutine(ShowQueuedMissions());
        }
    }

	public void CancelAllAnimations() {
		missionQueue.Clear();
		// Stopping mid-slide leaves the panel where it was; resetting running lets the next Add
		// start a fresh coroutine.
		StopAllCoroutines();
		running = false;
	}

    void Awake() {
        MissionManager missionManager = Singleton<GameManager>.Instance.MissionManager;
        missionManager.OnMissionHasBeenCompleted += OnMissionHasBeenCompleted;
		rectTransform = GetComponent<RectTransform>();
		if (rectTransform == null) {
			Debug.LogWarning("¡No se ha podido encontrar el componente RectTransform!"); 
		}
    }

    void OnDestroy() {
        // Checked because the GameManager instance can already be gone when this object is torn
        // down.
        if (Singleton<GameManager>.Instance != null) {
            MissionManager missionManager = Singleton<GameManager>.Instance.MissionManager;
            missionManager.OnMissionHasBeenCompleted -= OnMissionHasBeenCompleted;
        }
    }

    public IEnumerator ShowQueuedMissions() {
        running = true;
        while (missionQueue.Count > 0) {
            string currentDescription = missionQueue.Dequeue();
            missionText.text = currentDescription;
			float normalizedTime = 0.0f;
            float inverseTotalTime = 1.0f / slidingTime;
			while (normalizedTime < 1.0f) {
                float interpolatedTime = interpolationCurve.Evaluate(normalizedTime);
				// With a curve value of 0.25, posX is 1200, so the panel sits at x = -1200; a
				// value of 1 puts it at 0.
				float posX = (1.0f - interpolatedTime) * 1600;
				rectTransform.SetPosX(-posX);
				// Advances by real frame time; with slidingTime 0.6666 the step factor is about
				// 1.5, so the slide takes about 0.67 s.
				normalizedTime += Time.deltaTime * inverseTotalTime;
				yield return null;
			}
			// The last step can stop short of 1, so the panel is snapped into place.
			rectTransform.SetPosX(0.0f);
			yield return new WaitForSeconds(stayTime);
            normalizedTime = 0.0f;
            inverseTotalTime = 1.0f / slidingTime;
            while (normalizedTime < 1.0f) {
                float interpolatedTime = interpolationCurve.Evaluate(normalizedTime);
                float posX = interpolatedTime * 1600;
                rectTransform.SetPosX(posX);
                normalizedTime += Time.deltaTime * inverseTotalTime;
                yield return null;
            }
            // Parks the panel off screen on the left, where the next slide-in starts.
            rectTransform.SetPosX(-1600);
        }
        running = false;
    }

    /// <summary>
    /// Gathers all descriptions into one batch so that Add checks running only once.
    /// </summary>
    void OnMissionHasBeenCompleted(IEnumerable<Mission> missionList) {
        List<string> descriptionList = new List<string>();
        foreach (Mission mission in missionList) {
            descriptionList.Add(mission.GetDescription());
        }
        Add(descriptionList);
    }

}
