/*
 * AlPulsar hides logo, franjaA, franjaB and franjaR and activates lockerRoom, tienda and
 * tiendaCanvas; being public with no arguments, it can be wired to a UI event.
 */
using UnityEngine;

public class llamarTienda : MonoBehaviour {

    public GameObject logo;
    public GameObject franjaA;
    public GameObject franjaB;
    public GameObject franjaR;
    public GameObject lockerRoom;
    public GameObject tiendaCanvas;
    public GameObject tienda;

    public void AlPulsar ()
    {
        logo.SetActive(false);
        franjaA.SetActive(false);
        franjaB.SetActive(false);
        franjaR.SetActive(false);
        lockerRoom.SetActive(true);
        tienda.SetActive(true);
        tiendaCanvas.SetActive(true);
    }
}
