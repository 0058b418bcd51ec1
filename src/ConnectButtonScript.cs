using UnityEngine;
using UnityEngine.UI;

public class ConnectButtonScript : MonoBehaviour {

    public string ip;
    public int port;
    public string name;
   
    void OnButtonClick()
    {

    }
    public void Setup()
    {
        (transform.Find("Text")).GetComponent<Text>().text = name;
    }
}
