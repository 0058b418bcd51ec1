using UnityEngine;

public class BuffManaRegen : MonoBehaviour {
	GameBodyVars GameVars;
	// Use this for initialization
	void Start () {
		GameVars=transform.parent.GetComponent<GameBodyVars>();


	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (GameVars.Dead==false) {
			if (GameVars.mana<GameVars.maxmana && GameVars.Dead==false) {
				GameVars.mana+= GameVars.mpregen/60f;
			} else {
				GameVars.mana=GameVars.maxmana;
			}
		}

	}
}
