/*
 * Shows the player's score and current objective. Each points change from the GameManager waits a
 * set delay, then counts the shown number up to the new total over half a second while the text
 * pulses. currentPoints holds the number currently shown, so a later change starts counting from
 * wherever the display is. A separate loop polls the first pending mission every quarter second
 * and shows its short description, or a completed message when none is pending.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Extensions.System.Numeric;

public class GameDisplayPanel : MonoBehaviour {

    [SerializeField]
    public Text pointsText;
    [SerializeField]
    public Text objectiveText;
    [SerializeField]
    private float pointsDelayTime;
    [SerializeField]
    private AnimationCurve pulseCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.25f), new Keyframe(1f, 1f));

    private bool alive;
    private bool pulsating;
    private int currentPoints;

    // Use this for initialization
    private void Awake () {
        alive = true;
        Singleton<GameManager>.Instance.OnCurrentPointsChanged +=  OnCurrentPointsChanged;
    }

    // Deactivation stops the objective loop, so each activation starts it again.
    private void OnEnable () {
        StartCoroutine(UpdateObjective());
    }

    private void OnDestroy()
    {
        alive = false;
        GameManager gm = Singleton<GameManager>.Instance;

        if(gm != null)
            gm.OnCurrentPointsChanged -= OnCurrentPointsChanged;

    }

    private IEnumerator GivePoints(int newPoints)
    {
        yield return new WaitForSeconds(pointsDelayTime);
        yield return RunCounter(pointsText, currentPoints, newPoints, 0.5f);
    }

    private IEnumerator Pulse(GameObject pulsatingObject)
    {
        // The flag stops overlapping pulses from fighting over the scale.
        if (!pulsating)
        {
            pulsating = true;
            float normalizedTime = 0;
            // The pulse lasts a fixed half second. The curve grows the scale to 1.25 at the
            // midpoint and brings it back to 1.
            float inverseTotalTime = 1 / 0.5f;
            while (normalizedTime < 1)
            {
                var scaleFactor = pulseCurve.Evaluate(normalizedTime);
                pulsatingObject.transform.localScale = Vector3.one * scaleFactor;
                // Unscaled time keeps the animation running even when the game's time scale is
                // zero.
                normalizedTime += Time.unscaledDeltaTime * inverseTotalTime;
                yield return null;
            }
            pulsating = false;
            pulsatingObject.transform.localScale = Vector3.one;
        }
    }

    private IEnumerator RunCounter(Text counterText, int startValue, int targetValue, float totalSeconds)
    {
        StartCoroutine(Pulse(counterText.gameObject));
        var locString = Localization.GetString("Mission.Points");
        float normalizedTime = 0;
        float inverseTotalTime = 1 / totalSeconds;
        while (normalizedTime < 1)
        {
            // For example, when counting from 0 to 100, the text shows 50 at normalizedTime 0.5.
            // The cast drops any fraction.
            currentPoints = (int)Mathf.Lerp(startValue.ToFloat(), targetValue.ToFloat(), normalizedTime);
            counterText.text = string.Format(locString, currentPoints);
            normalizedTime += Time.unscaledDeltaTime * inverseTotalTime;
            yield return null;
        }
        // The loop can stop short of 1, so the exact target is set at the end.
        currentPoints = targetValue;
        counterText.text = string.Format(locString, targetValue);

    }

    public IEnumerator UpdateObjective()
    {
        while (alive)
        {
            MissionManager mm = Singleton<GameManager>.Instance.MissionManager;
            if (mm.FirstPendingMission!=null)
            {
                Mission firstPendingMission = mm.FirstPendingMission;
                objectiveText.text = firstPendingMission.GetShortDescription().ToUpperInvariant();
            }
            else
            {
                objectiveText.text = Localization.GetString("Mission.Completed");
            }

            yield return new WaitForSeconds(.25f);
        }
    }

    private void OnCurrentPointsChanged(int newPoints)
    {
        // No count starts while the object is inactive in the hierarchy, so the shown points stay
        // as they were.
        if (this.gameObject.activeInHierarchy)
        {
            StartCoroutine(GivePoints(newPoints));
        }
    }
}
