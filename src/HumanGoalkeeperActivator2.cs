/*
 * Works the same way as HumanGoalkeeperActivator, but passes 2 to ActivateHuman when the
 * "ManagerEscena" object exists.
 */
using UnityEngine;

public class HumanGoalkeeperActivator2 : MonoBehaviour {
	void Start () {

        GameObject sceneManager = GameObject.FindGameObjectWithTag("ManagerEscena");

        if (sceneManager != null)
        {
            sceneManager.GetComponent<PlaySceneManager>().ActivateHuman(2);
        }

        
    }
	
	
}
