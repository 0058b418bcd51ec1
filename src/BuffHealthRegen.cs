using UnityEngine;

public class BuffHealthRegen : MonoBehaviour {
	GameBodyVars GameVars;
	// Use this for initialization
	void Start () {
		GameVars=transform.parent.GetComponent<GameBodyVars>();
	}
}
