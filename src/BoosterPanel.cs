/*
 * Shows one button per collected booster type and turns a button press into a single use of that
 * booster. ActivateButton reveals the button for a given type. Each Pressed handler follows the
 * same order: play the use sound, hide the button, raise OnBoosterClick with its type, and spawn
 * the particle prefab at the button's position. The buttons are only shown or hidden, never
 * counted. So collecting the same booster twice before using it still leaves one button and one
 * use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoosterPanel : MonoBehaviour
{
    public Button doubleMoneyButton;
    public Button doubleSwipeButton;
    public Button superForceButton;
    public Button timeButton;
    public Button time25Button;
    public Button tryButton;
    public Button try3Button;
    public Button magnetButton;
    public AudioClip sonidoUtilizar;

    public GameObject particulas;

    /// <summary>
    /// Starts with an empty handler so raising the event never meets a null delegate, even when
    /// nothing has subscribed.
    /// </summary>
    public event Action<BoosterTypes> OnBoosterClick = (a => { });

    /// <summary>
    /// Maps each booster type to its button and makes it visible. Calling it again for a button
    /// that is already visible changes nothing. Types with no case fall through the default branch,
    /// and no button appears.
    /// </summary>
    public void ActivateButton(BoosterTypes boosterType)
    {
        switch (boosterType)
        {
            case BoosterTypes.DoubleMoney:
                doubleMoneyButton.gameObject.SetActive(true);
                break;
            case BoosterTypes.DoubleSwipe:
                doubleSwipeButton.gameObject.SetActive(true);
                break;
            case BoosterTypes.ExtraTime:
                timeButton.gameObject.SetActive(true);
                break;
            case BoosterTypes.ExtraTime25:
                time25Button.gameObject.SetActive(true);
                break;
            case BoosterTypes.ExtraTry:
                tryButton.gameObject.SetActive(true);
                break;
            case BoosterTypes.ExtraTry3:
                try3Button.gameObject.SetActive(true);
                break;
            case BoosterTypes.Magnet:
                magnetButton.gameObject.SetActive(true);
                break;
            case BoosterTypes.SuperForce:
                superForceButton.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Hiding the button before raising the event means a second click cannot fire the booster
    /// again. The button stays hidden until ActivateButton shows it once more.
    /// </summary>
    public void MagnetPressed()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffect(sonidoUtilizar);

        magnetButton.gameObject.SetActive(false);

        OnBoosterClick(BoosterTypes.Magnet);

        // The particle prefab is placed at the button's transform position, so it appears over the
        // spot where the button was.
        Instantiate(particulas, magnetButton.transform.position, Quaternion.identity);
    }

    public void SuperForcePressed()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffect(sonidoUtilizar);

        superForceButton.gameObject.SetActive(false);

        OnBoosterClick(BoosterTypes.SuperForce);

        Instantiate(particulas, superForceButton.transform.position, Quaternion.identity);
    }

    public void Coinsx2Pressed()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffect(sonidoUtilizar);

        doubleMoneyButton.gameObject.SetActive(false);

        OnBoosterClick(BoosterTypes.DoubleMoney);

        Instantiate(particulas, doubleMoneyButton.transform.position, Quaternion.identity);
    }

    public void DoubleSwipePressed()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffect(sonidoUtilizar);

        doubleSwipeButton.gameObject.SetActive(false);

        OnBoosterClick(BoosterTypes.DoubleSwipe);

        Instantiate(particulas, doubleSwipeButton.transform.position, Quaternion.identity);
    }

    public void TimePressed()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffect(sonidoUtilizar);

        timeButton.gameObject.SetActive(false);

        OnBoosterClick(BoosterTypes.ExtraTime);

        Instantiate(particulas, timeButton.transform.position, Quaternion.identity);
    }

    public void Time25Pressed()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffect(sonidoUtilizar);

        time25Button.gameObject.SetActive(false);

        OnBoosterClick(BoosterTypes.ExtraTime25);

        Instantiate(particulas, time25Button.transform.position, Quaternion.identity);
    }

    /// <summary>
    /// TryPressed and Try3Pressed raise different booster types, ExtraTry and ExtraTry3. Listeners
    /// decide what each one grants.
    /// </summary>
    public void TryPressed()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffect(sonidoUtilizar);

        tryButton.gameObject.SetActive(false);

        OnBoosterClick(BoosterTypes.ExtraTry);

        Instantiate(particulas, tryButton.transform.position, Quaternion.identity);
    }

    public void Try3Pressed()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffect(sonidoUtilizar);

        try3Button.gameObject.SetActive(false);

        OnBoosterClick(BoosterTypes.ExtraTry3);

        Instantiate(particulas, try3Button.transform.position, Quaternion.identity);
    }
}
