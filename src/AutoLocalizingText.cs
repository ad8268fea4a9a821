/*
 * Treats a Text component's authored content as a localization key. It replaces the content with
 * the translation for the current game language and looks the same key up again whenever the game
 * language changes.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class AutoLocalizingText : MonoBehaviour
{
    string originalKey;

    void Awake()
    {
        string language = GameManager.Instance.GameLanguage;

        UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text>();

        if(text != null)
        {
            GameManager.Instance.OnGameLanguageChanged += UpdateText;
            // The key is kept so later language changes translate from the key instead of from
            // already translated text.
            originalKey = text.text;
            text.text = Localization.GetString(language, text.text);
        }
    }

    void OnDestroy()
    {
        // Unsubscribing is skipped when no GameManager instance exists.
        if (GameManager.Instance != null)
        {
            GameManager.Instance.OnGameLanguageChanged -= UpdateText;
        }
    }

    void UpdateText(string languageCode)
    {
        UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text>();

        if (text != null)
        {
            text.text = Localization.GetString(languageCode, originalKey);
        }
    }
}
