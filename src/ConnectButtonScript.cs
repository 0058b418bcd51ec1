/*
 * Stores the chosen address in NetStore, keeps that object through the scene change, connects, and
 * loads scene 1. Setup writes name onto the child label.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectButtonScript : MonoBehaviour {

    public string ip;
    public int port;
    public string name;
   
    void OnButtonClick()
    {
        NetStore store = GameObject.Find("NetworkStorage").GetComponent<NetStore>();
        store.ip = ip;
        store.port = port;
        // Without this, LoadLevel would destroy the store along with the old scene.
        DontDestroyOnLoad(store.gameObject);
        Network.Connect(ip, port);
        Application.LoadLevel(1);
    }
    public void Setup()
    {
        (transform.Find("Text")).GetComponent<Text>().text = name;
    }
}
