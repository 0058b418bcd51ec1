/*
 * Overlay that survives scene loads and shows StaticNetInfo.id every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMenuScript : MonoBehaviour {
    [SerializeField]
    Text txt;
    // Use this for initialization
	void Start () {
        Object.DontDestroyOnLoad(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
        txt.text = "ID: "+StaticNetInfo.id;
	
	}
}
