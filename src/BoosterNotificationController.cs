/*
 * Sets up a booster notification panel by matching a booster value to a serialized sprite and
 * filling the caption and description with localized strings. The Image is cached in Awake, so
 * SetAppearance must be called after Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterNotificationController : MonoBehaviour {

	public AudioClip showingClip;
	[SerializeField] private Sprite doubleMoneyNotificationSprite;
	[SerializeField] private Sprite doubleSwipeNotificationSprite;
	[SerializeField] private Sprite extraAttemptNotificationSprite;
    [SerializeField] private Sprite extraAttempt3NotificationSprite;
	[SerializeField] private Sprite extraTimeNotificationSprite;
    [SerializeField] private Sprite extraTime25NotificationSprite;
	[SerializeField] private Sprite magnetNotificationSprite;
	[SerializeField] private Sprite superForceNotificationSprite;
    [SerializeField] private Text panelCaptionText;
    [SerializeField] private Text panelDescriptionText;

	/// <summary>
	/// Cached from this GameObject in Awake, and null if the object has no Image.
	/// </summary>
	private Image panelImage;

	#region Unity Methods

	private void Awake () {
		panelImage = GetComponent<Image>();
	}

	#endregion

	/// <summary>
	/// Eight booster values have a sprite here; any other value returns null through the default
	/// branch.
	/// </summary>
	private Sprite GetSpriteForBooster(BoosterTypes boosterType) {
		switch (boosterType) {
			case BoosterTypes.DoubleMoney:   return doubleMoneyNotificationSprite;
			case BoosterTypes.DoubleSwipe:   return doubleSwipeNotificationSprite;
			case BoosterTypes.SuperForce:  return superForceNotificationSprite;
			case BoosterTypes.ExtraTime: return extraTimeNotificationSprite;
			case BoosterTypes.ExtraTry:   return extraAttemptNotificationSprite;
		    case BoosterTypes.ExtraTime25:   return extraTime25NotificationSprite;
		    case BoosterTypes.ExtraTry3:   return extraAttempt3NotificationSprite;
		    case BoosterTypes.Magnet:  return magnetNotificationSprite;
		    default:
				return null;
		}
	}

	public void SetAppearance(BoosterTypes boosterType) {
		panelImage.sprite = GetSpriteForBooster(boosterType);
		// Concatenating the enum uses its member name, so DoubleMoney yields
		// "Booster.DoubleMoney.ShortDescription".
		var descriptionKey = "Booster." + boosterType + ".ShortDescription";
		// The caption key is fixed and shared by every booster.
		panelCaptionText.text = Localization.GetString("Booster.Caption");
		panelDescriptionText.text = Localization.GetString(descriptionKey);
	}
}
