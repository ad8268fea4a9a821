/*
 * Draws a points bar with three star markers for the current phase. Start reads the three tier
 * thresholds from the phase's TierSet and places marker images at their fractions of the third
 * tier. Each frame, Update reads the current points, sets the fill's anchorMax x to a points ratio
 * and swaps star images to estrellaConseguida as thresholds are reached. Once points reach the
 * third tier, and again at 1.5 times it, AgrandarBarra and AgrandarBarra2 widen the bar's scale to
 * 1.5× and then 2× the third tier and move the markers. The two flags choose the divisor.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarraEstrellas : MonoBehaviour
{
    float puntos3estrellas;
    float puntos2estrellas;
    float puntos1estrella;
    public float puntosActual;
    /// <summary>
    /// Fill fraction, written to the x of the fill's anchorMax.
    /// </summary>
    float porcentajePuntos;
    

    public Image texturaPuntos;
    public Image marca1;
    public Image marca2;
    public Image marca3;
    public Image estrella1;
    public Image estrella2;
    public Image estrella3;

    public Sprite estrellaConseguida;
    /// <summary>
    /// These flags are only ever set to true, so the bar's scale only grows.
    /// </summary>
    bool alargarBarra1;
    bool alargarBarra2;
    // Use this for initialization
    void Start()
    {
        puntos3estrellas = Singleton<GameManager>.Instance.CurrentPhase.MissionController.TierSet.ThirdTier;
        puntos2estrellas = Singleton<GameManager>.Instance.CurrentPhase.MissionController.TierSet.SecondTier;
        puntos1estrella = Singleton<GameManager>.Instance.CurrentPhase.MissionController.TierSet.FirstTier;
        // Example: tiers 100, 200 and 300 put the first two markers at 0.333 and 0.667.
        float auxPuntosxSegunda = puntos1estrella / puntos3estrellas;
        float auxPuntosxTercera = puntos2estrellas / puntos3estrellas;

        marca1.rectTransform.anchorMax = new Vector2(auxPuntosxSegunda, 0.5f);
        marca1.rectTransform.anchorMin = new Vector2(auxPuntosxSegunda, 0.5f);
        marca2.rectTransform.anchorMax = new Vector2(auxPuntosxTercera, 0.5f);
        marca2.rectTransform.anchorMin = new Vector2(auxPuntosxTercera, 0.5f);
        // The third marker sits just short of the right edge rather than at 1.
        marca3.rectTransform.anchorMax = new Vector2(.985f, 0.5f);
        marca3.rectTransform.anchorMin = new Vector2(.985f, 0.5f);

    }
    // Update is called once per frame
    void Update()
    {
        puntosActual = Singleton<GameManager>.Instance.CurrentPoints;
        // Applied before the ratio is recomputed below, so it uses the value from the previous
        // frame, which is zero on the first frame.
        texturaPuntos.rectTransform.anchorMax = new Vector2(porcentajePuntos, .85f);

        // Example: with a third tier of 300 and 450 points after the first widening, the ratio is
        // 450 / 450 = 1.
        if (!alargarBarra1 && !alargarBarra2)
        {
            porcentajePuntos = puntosActual / puntos3estrellas;
        }

        if (alargarBarra1 && !alargarBarra2)
        {
            porcentajePuntos = puntosActual / (puntos3estrellas * 1.5f);
        }

        if (alargarBarra1 && alargarBarra2)
        {
            porcentajePuntos = puntosActual / (puntos3estrellas * 2f);
        }


        // Star sprites are only ever set, never put back, so a star stays earned if points later
        // drop.
        if(puntosActual >= puntos1estrella)
        {
            estrella1.sprite = estrellaConseguida;
        }
        

        if(puntosActual >= puntos2estrellas)
        {
            estrella2.sprite = estrellaConseguida;
        }

       

        // Runs every frame while the condition holds and recomputes the same marker positions each
        // time.
        if (puntosActual >= puntos3estrellas)
        {
            estrella3.sprite = estrellaConseguida;
           AgrandarBarra();
        }

        // With a third tier of 300, this fires at 450 points.
        if(puntosActual >= puntos3estrellas * 1.5f)
        {
            AgrandarBarra2();
        }
    }

    void AgrandarBarra()
    {
        alargarBarra1 = true;
       
            
                // Example with 100/200/300: the markers move to 0.222, 0.444 and 0.667.
                float auxPuntosxSegunda = puntos1estrella / (puntos3estrellas * 1.5f);
                float auxPuntosxTercera = puntos2estrellas / (puntos3estrellas * 1.5f);
                float auxPuntosxCuarta = puntos3estrellas / (puntos3estrellas * 1.5f);

                marca1.rectTransform.anchorMax = new Vector2(auxPuntosxSegunda, 0.5f);
                marca1.rectTransform.anchorMin = new Vector2(auxPuntosxSegunda, 0.5f);
                marca2.rectTransform.anchorMax = new Vector2(auxPuntosxTercera, 0.5f);
                marca2.rectTransform.anchorMin = new Vector2(auxPuntosxTercera, 0.5f);
                marca3.rectTransform.anchorMax = new Vector2(auxPuntosxCuarta, 0.5f);
                marca3.rectTransform.anchorMin = new Vector2(auxPuntosxCuarta, 0.5f);

        

    }

    void AgrandarBarra2()
    {
        alargarBarra2 = true;
        
               
            
                // Example with 100/200/300: the markers move to 0.167, 0.333 and 0.5.
                float auxPuntosxSegunda = puntos1estrella / (puntos3estrellas *2);
                float auxPuntosxTercera = puntos2estrellas / (puntos3estrellas *2);
                float auxPuntosxCuarta = puntos3estrellas / (puntos3estrellas * 2);

                marca1.rectTransform.anchorMax = new Vector2(auxPuntosxSegunda, 0.5f);
                marca1.rectTransform.anchorMin = new Vector2(auxPuntosxSegunda, 0.5f);
                marca2.rectTransform.anchorMax = new Vector2(auxPuntosxTercera, 0.5f);
                marca2.rectTransform.anchorMin = new Vector2(auxPuntosxTercera, 0.5f);
                marca3.rectTransform.anchorMax = new Vector2(auxPuntosxCuarta, 0.5f);
                marca3.rectTransform.anchorMin = new Vector2(auxPuntosxCuarta, 0.5f);

        
    }
}
