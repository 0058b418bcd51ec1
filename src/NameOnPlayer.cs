/*
 * Each frame moves the label object 0.5 units above this body, writes _name into its TextMesh, and
 * renames this GameObject to "_" followed by the name.
 */
using UnityEngine;

public class NameOnPlayer : MonoBehaviour 
{
    public Transform _text;
    public Transform _object;
    public string _name = "Unknown";

	public NameOnPlayer() 
	{
	}

    private void Start()
    {
    }

	void Update () 
    {
        _object.position = gameObject.transform.position + new Vector3(0f, 0.5f, 0);
        _object.gameObject.GetComponent<TextMesh>().text = _name;
        gameObject.name = "_" + _name;		
	}
}
