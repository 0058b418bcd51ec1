/*
 * Turns off only the renderer at Start; the object stays active.
 */
using UnityEngine;

public class SpawnHiderScript : MonoBehaviour {

	void Start () 
    {
        GetComponent<Renderer>().enabled = false;
	}
	
}
