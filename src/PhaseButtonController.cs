/*
 * Drives one phase button: callers set its index, stars, constraint icon, new-content badge and
 * locked state, and a click raises the static OnPhaseButtonClick event with the referenced phase.
 * Two coroutines animate scale: PulseNewContentIcon loops from Awake for the object's lifetime,
 * and PulseSelf runs while Pulsating is true. They share the alive flag, which PulseNewContentIcon
 * sets on its first step, OnDestroy clears, and PulseSelf requires to keep looping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Extensions.System.Numeric;
using UnityEngine;
using UnityEngine.UI;

public class PhaseButtonController : MonoBehaviour
{
    /// <summary>
    /// Starts with an empty handler so OnClick can invoke it without a null check even when nothing
    /// has subscribed.
    /// </summary>
    public static event Action<Phase> OnPhaseButtonClick = (a) => { };

    [SerializeField]
    private Button phaseButtonControl;

    [SerializeField]
    private Sprite phaseButtonActiveSprite;

    [SerializeField]
    private Sprite phaseButtonInactiveSprite;

    [SerializeField]
    private Text phaseIndexText;

    [SerializeField]
    private Image centerImage;

    [SerializeField]
    private Sprite centerImageNoConstraint;

    [SerializeField]
    private Sprite centerImageAttempts;

    [SerializeField]
    private Sprite centerImageTime;

    [SerializeField]
    private Image lockImage;

    [SerializeField]
    private Image newContentIcon;

    [SerializeField]
    private Image[] starImageList;

    [SerializeField]
    private Sprite starLit;

    [SerializeField]
    private Sprite starUnlit;

    [SerializeField]
    public float lastUnlockedPhaseAnimationTime = 2.0f;

    public AnimationCurve lastUnlockedPhaseAnimationCurveX =
        new AnimationCurve(new Keyframe(0f, 1f),
                           new Keyframe(0.5f, 1.25f),
                           new Keyframe(1f, 1f));
    public AnimationCurve lastUnlockedPhaseAnimationCurveY =
        new AnimationCurve(new Keyframe(0f, 1f),
                           new Keyframe(0.5f, 1.25f),
                           new Keyframe(1f, 1f));
    public float newContentIconAnimationTime = 1.0f;
    public AnimationCurve newContentIconAnimationCurve =
        new AnimationCurve(new Keyframe(0f, 1f),
                           new Keyframe(0.5f, 1.25f),
                           new Keyframe(1f, 1f));

    private Phase referencedPhase;
    private bool alive;
    private bool pulsating;

    public Button PhaseButtonControl
    {
        get { return this.phaseButtonControl; }
    }

    public Phase ReferencedPhase
    {
        get { return this.referencedPhase; }
        internal set { this.referencedPhase = value; }
    }

    public bool Pulsating
    {
        get { return this.pulsating; }
        // Setting true restarts PulseSelf at the start of a cycle; both calls use the coroutine's
        // name because a string-based stop only matches coroutines started by name. Setting false
        // stops nothing directly: PulseSelf checks the flag between cycles, so the current cycle
        // finishes.
        set
        {
            pulsating = value;

            if (this.pulsating)
            {
                StopCoroutine("PulseSelf");
                StartCoroutine("PulseSelf");
            }
        }
    }

    public void SetIndex(int index)
    {
        this.phaseIndexText.text = string.Format("{0}",
                                                 index.ClampTo(0, 99));
    }

    /// <summary>
    /// Lights the first starCount images in array order; with three images, 2 lights the first two,
    /// 0 or a negative count lights none, and any count of three or more lights all.
    /// </summary>
    public void SetStars(int starCount)
    {
        for (int i = 0; i < this.starImageList.Length; i++)
        {
            var star = this.starImageList[i];
            star.sprite = i < starCount ? this.starLit : this.starUnlit;
        }
    }

    public void SetConstraint(MissionConstraintType constraintType)
    {
        switch (constraintType)
        {
            case MissionConstraintType.None:
                this.centerImage.sprite = centerImageNoConstraint;
                this.centerImage.color = Color.white;
                break;
            case MissionConstraintType.Attempts:
                this.centerImage.sprite = centerImageAttempts;
                this.centerImage.color = Color.white;
                break;
            case MissionConstraintType.Time:
                this.centerImage.sprite = centerImageTime;
                this.centerImage.color = Color.white;
                break;
            // Any other constraint keeps the previous sprite but makes the image fully
            // transparent, so no center icon shows.
            default:
                this.centerImage.color = new Color(1f, 1f, 1f, 0f);
                break;
        }
    }

    public void SetNewIconActive(bool activeValue)
    {
        this.newContentIcon.gameObject.SetActive(activeValue);
    }

    /// <summary>
    /// The two states show different parts: interactable shows the index and center icon on the
    /// active sprite, otherwise only the lock image on the inactive sprite.
    /// </summary>
    public void SetInteractable(bool interactableValue)
    {
        this.phaseButtonControl.interactable = interactableValue;
        this.phaseIndexText.gameObject.SetActive(interactableValue);
        this.centerImage.gameObject.SetActive(interactableValue);
        this.lockImage.gameObject.SetActive(!interactableValue);

        this.phaseButtonControl.image.sprite =
            interactableValue 
            ? this.phaseButtonActiveSprite
            : this.phaseButtonInactiveSprite;
    }

    private void Awake()
    {
        if (this.phaseButtonControl != null)
        {
            this.phaseButtonControl.onClick.AddListener(this.OnClick);
        }

        // StartCoroutine runs the coroutine up to its first yield right away, so alive is already
        // true when Awake returns, which PulseSelf relies on.
        StartCoroutine(PulseNewContentIcon());
    }

    private void OnDestroy()
    {
        this.alive = false;
    }

    private IEnumerator PulseNewContentIcon()
    {
        this.alive = true;

        while (this.alive)
        {
            var normalizedTime = 0f;
            // One pass of the curve lasts newContentIconAnimationTime seconds; with the default 1
            // second and default curve the badge reaches 1.25 after half a second, returns to 1,
            // and the outer loop repeats.
            var animTimeInversed = 1f / this.newContentIconAnimationTime;

            while (normalizedTime < 1f)
            {
                var scaleValue = this.newContentIconAnimationCurve.Evaluate(normalizedTime);

                this.newContentIcon.transform.localScale = Vector3.one * scaleValue;
                
                normalizedTime += Time.deltaTime * animTimeInversed;

                yield return null;
            }
        }
    }

    private IEnumerator PulseSelf()
    {
        while (this.alive && this.pulsating)
        {
            var normalizedTime = 0f;
            // With the default 2 seconds and default curves, the button peaks at 1.25 on both axes
            // one second into each cycle.
            var animTimeInversed = 1f / lastUnlockedPhaseAnimationTime;

            while (normalizedTime < 1f)
            {
                var scaleX = lastUnlockedPhaseAnimationCurveX.Evaluate(normalizedTime);
                var scaleY = lastUnlockedPhaseAnimationCurveY.Evaluate(normalizedTime);
                
                this.transform.localScale = new Vector3(scaleX, scaleY);
                
                normalizedTime += Time.deltaTime * animTimeInversed;

                yield return null;
            }
        }
    }

    private void OnClick()
    {
        PhaseButtonController.OnPhaseButtonClick(this.referencedPhase);
    }
}
