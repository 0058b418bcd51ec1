using UnityEngine;

public class NPCsDataBase : MonoBehaviour {

    public GameObject[] _NPCDB;
	public static GameObject[] NPCDB;

	// Use this for initialization
	void Start () {
	    NPCDB = _NPCDB;
	}
}
