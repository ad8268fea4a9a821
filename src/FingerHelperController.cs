/*
 * Animates a tutorial finger hint on this RectTransform. Show repeats a cycle of appear, click,
 * swipe and disappear, moving from originPosition to either a random point above it or the screen
 * position of a world target given by SetTargetForSwipe, with an optional sideways curve.
 * ShowDoubleSwipe repeats two fixed swipes instead, and ShowInBoosterArea pulses the finger's
 * scale. Each entry point stops earlier coroutines and sets running. Hide clears running, which
 * every loop checks, and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Extensions.UnityEngine;

public class FingerHelperController : MonoBehaviour {

    public float fingerAnimationDuration = 0.25f;

    public float fingerMovementDuration = 1.25f;

    /// <summary>
    /// Both default keys are 0, so there is no sideways bend unless the curve is edited;
    /// AnimateSwipe multiplies it by the curve amplitude.
    /// </summary>
    public AnimationCurve fingerCurve = new AnimationCurve(new Keyframe(0,0), new Keyframe(1,0));

    public float fingerPreMovingDelay = 0.25f;

    public float fingerPostMovingDelay = 1.0f;

	/// <summary>
	/// Start point for AnimateAppear and AnimateSwipe; ShowDoubleSwipe overwrites it, and the new
	/// value carries over to later Show calls.
	/// </summary>
	public Vector2 originPosition;

    public Image fingerImage;

    public Image clickImage;

	public float clickAnimationDuration = 0.25f;

	public float invisibleTime = 1.0f;

    public TrailRenderer trailRenderer;

    private RectTransform rectTransform;

    /// <summary>
    /// Every animation loop checks this flag, so clearing it makes each one end after its current
    /// step.
    /// </summary>
    private bool running;

    private bool curveAnim;

    private Camera projectingCamera;

    /// <summary>
    /// When both this and projectingCamera are set, the swipe aims at this transform instead of a
    /// random point.
    /// </summary>
    private Transform target;

    void Awake() {
        rectTransform = GetComponent<RectTransform>();
        if (rectTransform == null) {
            Debug.LogError("¡No se ha podido encontrar el componente RectTransform!");
        }
    }

    void Start() {
        if (trailRenderer != null) {
            trailRenderer.Clear();
        }
    }

    /// <summary>
    /// Deactivating the GameObject also stops its coroutines in Unity; the zero alpha values make
    /// the next show start invisible.
    /// </summary>
    public void Hide() {
        gameObject.SetActive(false);
        running = false;
        fingerImage.color = new Color(1, 1, 1, 0);
        clickImage.color = new Color(1, 1, 1, 0);
    }

    public void Show(bool makeCurveAnim) {
        gameObject.SetActive(true);
        // Stops any earlier cycle so that only one coroutine moves the finger.
        StopAllCoroutines();
        running = true;
        curveAnim = makeCurveAnim;
        StartCoroutine(Animate());
    }

    public void ShowInBoosterArea() {
        gameObject.SetActive(true);
        StopAllCoroutines();
        running = true;
        StartCoroutine(AnimateBoosterArea());
    }

    public void SetTargetForSwipe(Camera c, Transform t) {
        projectingCamera = c;
        target = t;
    }

    public void ShowDoubleSwipe() {
        gameObject.SetActive(true);
        originPosition = new Vector2(540, 240);
        StopAllCoroutines();
        running = true;
        StartCoroutine(AnimateDoubleSwipe());
    }

    IEnumerator AnimateDoubleSwipe() {
        while (running) {
            // Fixed positions: the second swipe starts just below where the first one ends.
            Vector2 start1 = new Vector2(540, 160);
            Vector2 end1 = new Vector2(800, 520);
            Vector2 start2 = new Vector2(800, 480);
            Vector2 end2 = new Vector2(200, 720);
            yield return AnimateAppear(start1);
            // Not yielded, so the click ring plays alongside the delay and the swipe.
            StartCoroutine(AnimateClick());
            yield return new WaitForSeconds(fingerPreMovingDelay);
            yield return AnimateSwipeAbsolute(start1, end1);
            yield return AnimateDisappear();
            yield return AnimateAppear(start2);
            yield return AnimateSwipeAbsolute(start2, end2);
            yield return new WaitForSeconds(fingerPostMovingDelay);
            yield return AnimateDisappear();
            yield return new WaitForSeconds(invisibleTime);
        }
    }

    IEnumerator AnimateSwipeAbsolute(Vector2 start, Vector2 end) {
        rectTransform.SetPosX(start.x);
        rectTransform.SetPosY(start.y);
        Vector2 currentPos = start;
        Vector2 targetPos = end;
        float normalizedTime = 0.0f;
        float animTimeInversed = 1.0f / fingerMovementDuration;
        // There is no final snap to the end point, so the finger stops wherever the last step left
        // it.
        while (normalizedTime < 1.0f && running) {
            rectTransform.SetPosX(Mathf.Lerp(currentPos.x, targetPos.x, normalizedTime));
            rectTransform.SetPosY(Mathf.Lerp(currentPos.y, targetPos.y, normalizedTime));
            normalizedTime += Time.deltaTime * animTimeInversed;
            yield return null;
        }
    }

    IEnumerator Animate() {
        while (running) {
            yield return AnimateAppear();
            StartCoroutine(AnimateClick());
            yield return new WaitForSeconds(fingerPreMovingDelay);
            // Gives an amplitude of 256–384 with a random sign, or 0 when curveAnim is false,
            // where flipping the sign has no effect.
            float curveAmplitude = curveAnim ? Random.Range(256.0f, 384.0f) : 0.0f;
            if (Random.value < 0.5f) {
                curveAmplitude = -curveAmplitude;
            }
            yield return AnimateSwipe(curveAmplitude);
            yield return new WaitForSeconds(fingerPostMovingDelay);
            yield return AnimateDisappear();
            yield return new WaitForSeconds(invisibleTime);
        }
    }

    IEnumerator AnimateBoosterArea() {
        while (running) {
            fingerImage.color = Color.white;
            float normalizedTime = 0.0f;
            float animTimeInversed = 1.0f / fingerAnimationDuration;
            // Each pass scales 1 → 1.25 at the midpoint → back to 1, and the loop repeats until
            // running is cleared.
            while (normalizedTime < 1.0f && running) {
                float scaleFactor = 1.0f + Mathf.Sin(normalizedTime * Mathf.PI) * 0.25f;
                fingerImage.transform.localScale = Vector3.one * scaleFactor;
                normalizedTime += Time.deltaTime * animTimeInversed;
                yield return null;
            }
        }
    }

    IEnumerator AnimateAppear() {
		rectTransform.SetPosX(originPosition.x);
		rectTransform.SetPosY(originPosition.y);
		float normalizedTime = 0.0f;
		float animTimeInversed = 1.0f / fingerAnimationDuration;
        while (normalizedTime < 1.0f && running) {
            fingerImage.color = new Color(1, 1, 1, normalizedTime);
            // The finger fades in from alpha 0 to 1 while shrinking from 1.25× to 1×.
            fingerImage.transform.localScale = Vector3.one * (1.25f - normalizedTime * 0.25f);
            normalizedTime += Time.deltaTime * animTimeInversed;
			yield return null;
		}
		fingerImage.color = new Color(1, 1, 1, 1);
        fingerImage.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Same as the parameterless AnimateAppear, but it starts at the given position instead of
    /// originPosition.
    /// </summary>
    IEnumerator AnimateAppear(Vector2 position) {
        rectTransform.SetPosX(position.x);
        rectTransform.SetPosY(position.y);
        float normalizedTime = 0.0f;
        float animTimeInversed = 1.0f / fingerAnimationDuration;
        while (normalizedTime < 1.0f && running) {
            fingerImage.color = new Color(1, 1, 1, normalizedTime);
            fingerImage.transform.localScale = Vector3.one * (1.25f - normalizedTime * 0.25f);
            normalizedTime += Time.deltaTime * animTimeInversed;
            yield return null;
        }
        fingerImage.color = new Color(1, 1, 1, 1);
        fingerImage.transform.localScale = Vector3.one;
    }

    IEnumerator AnimateDisappear() {
		float normalizedTime = 0.0f;
		float animTimeInversed = 1.0f / fingerAnimationDuration;
        while (normalizedTime < 1.0f && running) {
            fingerImage.color = new Color(1, 1, 1, 1.0f - normalizedTime);
            // The reverse of appearing: the finger fades out while growing from 1× to 1.25×.
            fingerImage.transform.localScale = Vector3.one * (1.0f + normalizedTime * 0.25f);
            normalizedTime += Time.deltaTime * animTimeInversed;
			yield return null;
		}
		fingerImage.color = new Color(1, 1, 1, 0);
        fingerImage.transform.localScale = Vector3.one * 1.25f;
    }

	IEnumerator AnimateClick() {
		float normalizedTime = 0.0f;
		float animTimeInversed = 1.0f / clickAnimationDuration;
        while (normalizedTime < 1.0f && running) {
			clickImage.color = new Color(1, 1, 1, 1.0f - normalizedTime);
            // The click ring grows from 0 to 5× while fading from opaque to clear.
            clickImage.transform.localScale = Vector3.one * (normalizedTime * 5.0f);
			normalizedTime += Time.deltaTime * animTimeInversed;
			yield return null;
		}
	}

    IEnumerator AnimateSwipe(float curveAmplitude) {
        // Without a camera target, the end point is 768–1024 units above the origin and up to 256
        // to either side.
        float xOffset = Random.Range(-256.0f, 256.0f);
        float yOffset = Random.Range(768.0f, 1024.0f);
        rectTransform.SetPosX(originPosition.x);
        rectTransform.SetPosY(originPosition.y);
        Vector2 currentPos = originPosition;
        Vector2 targetPos = originPosition + new Vector2(xOffset, yOffset);
        if (projectingCamera != null && target != null) {
            Vector3 normCoords = projectingCamera.WorldToViewportPoint(target.position);
            // Viewport coordinates from 0 to 1 are scaled to 1080×1920; for example, (0.5, 0.25)
            // becomes (540, 480).
            targetPos = new Vector2(normCoords.x * 1080, normCoords.y * 1920);
        }
        float normalizedTime = 0.0f;
        float animTimeInversed = 1.0f / fingerMovementDuration;
        while (normalizedTime < 1.0f && running) {
            // The curve offset is added to x only, which bends the path sideways; at curve value
            // 0.5 and amplitude 300, x is shifted by 150.
            rectTransform.SetPosX(Mathf.Lerp(currentPos.x, targetPos.x, normalizedTime) + fingerCurve.Evaluate(normalizedTime) * curveAmplitude);
            rectTransform.SetPosY(Mathf.Lerp(currentPos.y, targetPos.y, normalizedTime));
            normalizedTime += Time.deltaTime * animTimeInversed;
            yield return null;
        }
    }

}
