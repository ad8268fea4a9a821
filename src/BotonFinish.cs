/*
 * Button handlers for pausing, resuming and leaving a match. Pause and Continue switch
 * Time.timeScale between 0 and 1 and swap the pause menu with the pause button. The other handlers
 * reset the time scale to 1 before loading a scene, so the next scene does not start frozen.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotonFinish : MonoBehaviour
{
    public GameObject boton;
    public GameObject menuPausa;
    public GameObject botonPausa;

    void Start()
    {
    }
    public void Pause()
    {
            menuPausa.SetActive(true);
            Time.timeScale = 0;
            botonPausa.SetActive(false);
    }
    public void Continue()
    {
            Time.timeScale = 1;
            botonPausa.SetActive(true);
            menuPausa.SetActive(false);
    }

    public void Home()
    {
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Main menu");
    }

    /// <summary>
    /// Resets the mission counter and the goal total, deletes saved data, then sends the player
    /// back to the tutorial scene.
    /// </summary>
    public void Final()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetInt("mision", 0);
        Singleton<GameManager>.Instance.GamePersistentData.TotalGoals = 0;
        Singleton<GameManager>.Instance.DeleteData();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Tuto");
    }
    public void FinalMission()
    {
        Time.timeScale = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Calle");
    }
}
