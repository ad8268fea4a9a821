/*
 * At scene start, finds the object tagged "ManagerEscena" and calls ActivateHuman(1) on its
 * PlaySceneManager. If no such object exists, it does nothing.
 */
using UnityEngine;

public class HumanGoalkeeperActivator : MonoBehaviour {
	void Start () {

        GameObject sceneManager = GameObject.FindGameObjectWithTag("ManagerEscena");

        if (sceneManager != null)
        {
            sceneManager.GetComponent<PlaySceneManager>().ActivateHuman(1);
        }

        
    }
	
	
}
