/*
 * Fills the tutorial's mission labels, both on screen and in the pause menu, from the "mision"
 * PlayerPrefs value, and starts play when the start button is pressed. Update looks up the ball's
 * LataTutorial component every frame, so Empezar can enable shooting on whichever object currently
 * has the "bola" tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotonTutorial : MonoBehaviour
{
    public Text mision1;
    public Text mision2;
    public Text mision3;

    public Text mision1Pause;
    public Text mision2Pause;
    public Text mision3Pause;

    private LataTutorial chute;
    public GameObject boton;

    private int mision;
    public bool start;

    public GameObject botonPausa;

    void Start()
    {
        start = false;
        mision = PlayerPrefs.GetInt("mision");

        // The values 0, 1 and 2 give the number of missions already done. Any other value leaves
        // the labels as they were set in the scene.
        if (mision == 0)
        {
            string text = mision1.text = "1) MARCA 1 GOL";
            mision1Pause.text = text;
            text = mision2.text = "2) MARCA 1 GOL CON EFECTO";
            mision2Pause.text = text;
            text = mision3.text = "3) MARCA 1 GOL POR LA ESCUADRA";
            mision3Pause.text = text;
        }
        if (mision == 1)
        {
            string text = mision1.text = "1) COMPLETADA";
            mision1Pause.text = text;
            text = mision2.text = "2) MARCA 1 GOL CON EFECTO";
            mision2Pause.text = text;
            text = mision3.text = "3) MARCA 1 GOL POR LA ESCUADRA";
            mision3Pause.text = text;
        }
        if (mision == 2)
        {
            string text = mision1.text = "1) COMPLETADA";
            mision1Pause.text = text;
            text = mision2.text = "2) COMPLETADA";
            mision2Pause.text = text;
            text = mision3.text = "3) MARCA 1 GOL POR LA ESCUADRA";
            mision3Pause.text = text;
        }
    }
    void Update()
    {
        chute = GameObject.FindGameObjectWithTag("bola").GetComponent<LataTutorial>();
    }

    /// <summary>
    /// Needs Update to have run at least once so that chute is set. Shows the pause button, hides
    /// the start button and allows a shot.
    /// </summary>
    public void Empezar()
    {
        start = true;
        botonPausa.SetActive(true);
        boton.SetActive(false);
        chute.chutar = true;
    }
}
