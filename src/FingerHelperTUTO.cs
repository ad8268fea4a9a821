/*
 * Drives a looping tutorial finger hint on a UI element. Each Show method places the finger, stops
 * any earlier loop, sets running and starts a coroutine. That coroutine repeats appear, tap
 * ripple, swipe and fade-out until Hide clears running. Animate and AnimateDoubleSwipe chain the
 * smaller step coroutines. Each step moves a normalized time from 0 toward 1 by deltaTime over its
 * duration and quits early once running is false. originPosition, curveAnim and the camera and
 * target pair are shared state that the steps read.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

using Extensions.UnityEngine;

public class FingerHelperTUTO : MonoBehaviour {
	
	/// <summary>
	/// Start point for Animate's appear and swipe. Each Show method overwrites it, so a value set
	/// in the inspector is replaced.
	/// </summary>
	public Vector2 originPosition;
	
	public Image fingerImage;
	public Image clickImage;
	
	public float fingerAnimationDuration = 0.25f;
	public float fingerMovementDuration = 1.25f;
	/// <summary>
	/// Sideways offset shape along the swipe, scaled by the amplitude. Both default keys are zero
	/// with flat tangents, so the default curve gives 0 throughout and the swipe stays straight
	/// unless the curve is edited.
	/// </summary>
	public AnimationCurve fingerCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 0f));
	public float fingerPreMovingDelay = 0.25f;
	public float fingerPostMovingDelay = 1f;
	
	public float clickAnimationDuration = 0.25f;
	
	public float invisibleTime = 1f;
	
	private RectTransform rectTransform;
	
	/// <summary>
	/// Shared stop flag. Every loop in the step coroutines checks it, so Hide ends a cycle partway
	/// through an animation instead of waiting for it to finish.
	/// </summary>
	private bool running;
	private bool curveAnim;
	
	private Camera projectingCamera;
	private Transform target;
	
	/// <summary>
	/// Caches the RectTransform that all position steps write to, then hides, so the helper starts
	/// inactive with both images fully transparent.
	/// </summary>
	private void Awake() {
		rectTransform = GetComponent<RectTransform>();
		
		if (rectTransform == null) {
			Debug.LogError("¡No se ha podido encontrar el componente RectTransform!");
		}
		
		Hide();
	}
	
	public void Hide() {
		gameObject.SetActive(false);
		
		running = false;
		
		fingerImage.color = new Color(1f, 1f, 1f, 0f);
		clickImage.color = new Color(1f, 1f, 1f, 0f);
	}
	
	public void Show(bool makeCurveAnim) {
		gameObject.SetActive(true);
		
		originPosition = new Vector2(540, 240);
		
		// Stops the previous loop so two cycles cannot drive the same images at once. Without it,
		// a second Show would run overlapping animations.
		StopAllCoroutines();
		running = true;
		
		curveAnim = makeCurveAnim;
		
		StartCoroutine(Animate());
	}
	
	/// <summary>
	/// Follows its own fixed two-stroke path and does not change curveAnim.
	/// </summary>
	public void ShowDoubleSwipe() {
		gameObject.SetActive(true);
		
		originPosition = new Vector2(540, 240);
		
		StopAllCoroutines();
		running = true;
		
		StartCoroutine(AnimateDoubleSwipe());
	}
	/// <summary>
	/// Same flow as Show, but starting from (910, 165).
	/// </summary>
	public void ShowBooster(bool makeCurveAnim) {
		gameObject.SetActive(true);
		
		originPosition = new Vector2(910, 165);
		
		StopAllCoroutines();
		running = true;
		
		curveAnim = makeCurveAnim;
		
		
		StartCoroutine(Animate());
	}
	
	/// <summary>
	/// When both values are non-null, AnimateSwipe aims at the target's on-screen point instead of
	/// a random one. AnimateSwipeAbsolute ignores them.
	/// </summary>
	public void SetTargetForSwipe(Camera c, Transform t) {
		projectingCamera = c;
		target = t;
	}
	
	/// <summary>
	/// With the default values, one cycle is: appear 0.25 s, a 0.25 s pause while the ripple plays,
	/// a 1.25 s swipe, a 1 s hold, a 0.25 s fade and 1 s hidden, about 4 s per loop.
	/// </summary>
	private IEnumerator Animate() {
		while (running) {
			yield return AnimateAppear();
			
			// Started, not yielded, so the ripple runs alongside the pre-move delay rather than
			// adding to it.
			StartCoroutine(AnimateClick());
			
			yield return new WaitForSeconds(fingerPreMovingDelay);
			
			// With curveAnim the amplitude is 256 to 384 and is negated half the time, so the arc
			// bends left or right at random; for example, 300 becomes -300.
			float curveAmplitude = curveAnim ? Random.Range(256f, 384f) : 0f;
			
			if (Random.value < 0.5f) {
				curveAmplitude = -curveAmplitude;
			}
			
			yield return AnimateSwipe(curveAmplitude);
			
			yield return new WaitForSeconds(fingerPostMovingDelay);
			
			yield return AnimateDisappear();
			
			yield return new WaitForSeconds(invisibleTime);
		}
	}
	
	/// <summary>
	/// The second stroke starts 40 below where the first one ends. Only the first stroke gets a tap
	/// ripple.
	/// </summary>
	private IEnumerator AnimateDoubleSwipe() {
		while (running) {
			Vector2 start1 = new Vector2(540, 160);
			Vector2 end1 = new Vector2(800, 520);
			
			Vector2 start2 = new Vector2(800, 480);
			Vector2 end2 = new Vector2(200, 720);
			
			yield return AnimateAppear(start1);
			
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
	
	private IEnumerator AnimateAppear() {
		rectTransform.SetPosX(originPosition.x);
		rectTransform.SetPosY(originPosition.y);
		
		float normalizedTime = 0f;
		// The reciprocal turns seconds into progress per second. For 0.25 s it is 4, so at 60 fps
		// each frame adds about 0.067 and the fade takes about 15 frames. A duration of 0 gives
		// infinity, so the loop ends after one frame.
		float animTimeInversed = 1f / fingerAnimationDuration;
		
		while (normalizedTime < 1f && running) {
			fingerImage.color = new Color(1f, 1f, 1f, normalizedTime);
			fingerImage.transform.localScale = Vector3.one * (1.25f - normalizedTime * 0.25f);
			
			normalizedTime += Time.deltaTime * animTimeInversed;
			
			yield return null;
		}
		
		// Snaps to the end state, because the loop stops with normalizedTime just below 1, or
		// earlier if running went false.
		fingerImage.color = new Color(1f, 1f, 1f, 1f);
		fingerImage.transform.localScale = Vector3.one;
	}
	
	private IEnumerator AnimateAppear(Vector2 position) {
		rectTransform.SetPosX(position.x);
		rectTransform.SetPosY(position.y);
		
		float normalizedTime = 0f;
		float animTimeInversed = 1f / fingerAnimationDuration;
		
		while (normalizedTime < 1f && running) {
			fingerImage.color = new Color(1f, 1f, 1f, normalizedTime);
			fingerImage.transform.localScale = Vector3.one * (1.25f - normalizedTime * 0.25f);
			
			normalizedTime += Time.deltaTime * animTimeInversed;
			
			yield return null;
		}
		
		fingerImage.color = new Color(1f, 1f, 1f, 1f);
		fingerImage.transform.localScale = Vector3.one;
	}
	
	private IEnumerator AnimateDisappear() {
		float normalizedTime = 0f;
		float animTimeInversed = 1f / fingerAnimationDuration;
		
		while (normalizedTime < 1f && running) {
			fingerImage.color = new Color(1f, 1f, 1f, 1f - normalizedTime);
			// Mirror of appear: alpha goes from 1 to 0 while scale grows from 1 to 1.25, which
			// leaves the scale where the next appear begins.
			fingerImage.transform.localScale = Vector3.one * (1f + normalizedTime * 0.25f);
			
			normalizedTime += Time.deltaTime * animTimeInversed;
			
			yield return null;
		}
		
		fingerImage.color = new Color(1f, 1f, 1f, 0f);
		fingerImage.transform.localScale = Vector3.one * 1.25f;
	}
	
	private IEnumerator AnimateClick() {
		float normalizedTime = 0f;
		float animTimeInversed = 1f / clickAnimationDuration;
		
		while (normalizedTime < 1f && running) {
			clickImage.color = new Color(1f, 1f, 1f, 1f - normalizedTime);
			// The ripple grows from scale 0 to 5 as it fades. It gets no end snap; Hide sets its
			// alpha to 0.
			clickImage.transform.localScale = Vector3.one * (normalizedTime * 5f);
			
			normalizedTime += Time.deltaTime * animTimeInversed;
			
			yield return null;
		}
	}
	
	private IEnumerator AnimateSwipe(float curveAmplitude) {
		// Random destination offset. For origin (540, 240) and offsets (100, 800), the target is
		// (640, 1040).
		float xOffset = Random.Range(-256f, 256f);
		float yOffset = Random.Range(768f, 1024f);
		
		rectTransform.SetPosX(originPosition.x);
		rectTransform.SetPosY(originPosition.y);
		
		Vector2 currentPos = originPosition;
		Vector2 targetPos = originPosition + new Vector2(xOffset, yOffset);
		
		if (projectingCamera != null && target != null) {
			Vector3 normCoords = projectingCamera.WorldToViewportPoint(target.position);
			// Viewport coordinates run from 0 to 1 and are scaled to a 1080 by 1920 frame, so a
			// target at viewport (0.5, 0.5) maps to (540, 960).
			targetPos = new Vector2(normCoords.x * 1080f, normCoords.y * 1920f);
		}
		
		float normalizedTime = 0f;
		float animTimeInversed = 1f / fingerMovementDuration;
		
		while (normalizedTime < 1f && running) {
			// The curve offset is added only to x, so the path bends sideways while y moves
			// linearly.
			rectTransform.SetPosX(Mathf.Lerp(currentPos.x, targetPos.x, normalizedTime) + fingerCurve.Evaluate(normalizedTime) * curveAmplitude);
			rectTransform.SetPosY(Mathf.Lerp(currentPos.y, targetPos.y, normalizedTime));
			
			normalizedTime += Time.deltaTime * animTimeInversed;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// A straight line between two fixed points, with no curve, random offset or camera target.
	/// </summary>
	private IEnumerator AnimateSwipeAbsolute(Vector2 start, Vector2 end) {
		rectTransform.SetPosX(start.x);
		rectTransform.SetPosY(start.y);
		
		Vector2 currentPos = start;
		Vector2 targetPos = end;
		
		float normalizedTime = 0f;
		float animTimeInversed = 1f / fingerMovementDuration;
		
		while (normalizedTime < 1f && running) {
			rectTransform.SetPosX(Mathf.Lerp(currentPos.x, targetPos.x, normalizedTime));
			rectTransform.SetPosY(Mathf.Lerp(currentPos.y, targetPos.y, normalizedTime));
			
			normalizedTime += Time.deltaTime * animTimeInversed;
			
			yield return null;
		}
	}
}
