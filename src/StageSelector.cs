/*
 * Prepares game state when this object wakes: with unlockAll set it grants the experience required
 * for the PrimeraDivision stage, unlocks all progress, and sets stars to 200 and money to 100000.
 * Half a second later it applies forcedLanguage unless that is empty. While active, releasing the
 * D key calls DeleteData on the game manager.
 */
using System.Collections;
using UnityEngine;

public class StageSelector : MonoBehaviour
{
    public bool unlockAll = false;
    public LoadingPanelController lpc;
    public string forcedLanguage;

    void Awake()
    {
        if (this.unlockAll)
        {
            var experiencePoints = GameMath.ExperienceRequiredForLevel(GameStages.PrimeraDivision);
            Singleton<GameManager>.Instance.GamePersistentData.ExperiencePoints = experiencePoints;

            Singleton<GameManager>.Instance.
                                   GameProgress.UnlockAll();

            Singleton<GameManager>.Instance.
                                   GamePersistentData.Stars = 200;

            Singleton<GameManager>.Instance.
                                   GamePersistentData.Money = 100000;
        }

        this.StartCoroutine(this.ForceLanguage());
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.D))
        {
            Singleton<GameManager>.Instance.DeleteData();
        }
    }

    private IEnumerator ForceLanguage()
    {
        yield return new WaitForSeconds(0.5f);

        if (forcedLanguage != string.Empty)
        {
            Singleton<GameManager>.Instance.GameLanguage = forcedLanguage;
        }
    }
}
