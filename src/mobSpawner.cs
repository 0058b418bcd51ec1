/*
 * Server-side camp spawner. Each spawner takes a slot in GameFrame.SpawnStacks, which counts its
 * living mobs. When the count falls to 0, Update reserves one, waits 3 s, and SpawnMobs removes
 * the reservation and adds one per mob. Mobs are network-instantiated with team, creep flags, AI
 * ranges and a home position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mobSpawner : MonoBehaviour {
	[SerializeField]GameObject[] SpawnList;
	[SerializeField]int Range;
	[SerializeField]int ProtectRange;
	[SerializeField]int ChaseRange;
	[SerializeField]int DefRange;
	[SerializeField]int Team;
	int SpawnID = -1;
	GameFrame _frame;

	void  Awake()
	{	
		_frame = GameObject.Find ("GM").GetComponent<GameFrame>();
	}

	void Start () {
		// Slots are handed out in Start order, one per spawner.
		SpawnID = _frame.stackAmount;
		_frame.stackAmount++;
	}

	void SpawnMobs () {
		_frame.SpawnStacks[SpawnID]--;
		foreach (GameObject obj in SpawnList) {
			if (obj != null) {
				// Offsets lie on the (1,1) diagonal. The integer Random.Range excludes Range, so
				// Range 3 gives 0, 1 or 2.
				GameObject MOB = Network.Instantiate (obj, transform.position + (new Vector3 (1f, 1f, 0)) * UnityEngine.Random.Range (0, Range), transform.rotation, 0) as GameObject;
				MOB.transform.GetComponent<defaultBodyVars> ().SpawnID = SpawnID;
				_frame.SpawnStacks [SpawnID]++;
				MOB.GetComponent<GameBodyVars> ().Team = Team;
				MOB.GetComponent<GameBodyVars> ().Creep = true;
				MOB.GetComponent<GameBodyVars> ().firstSpawn = true;
				MOB.GetComponent<defaultBodyVars> ().ShowName = string.Empty;
				_frame.GiveID (MOB);
				MOB.GetComponent<AIManager> ().ChaseRange = ChaseRange;
				MOB.GetComponent<AIManager> ().AIMode = 1;
				// The spawn point becomes the mob's home position for its AI.
				MOB.GetComponent<AIManager> ().DefPosition = MOB.transform.position;
				MOB.GetComponent<AIManager> ().RealDefPosition = MOB.transform.position;
				MOB.GetComponent<AIManager> ().ProtectRange = ProtectRange;
				MOB.GetComponent<AIManager> ().DefRange = DefRange;
				MOB.GetComponent<AIManager> ().AIon = true;
			}
		}
	}

	IEnumerator Respawn () {
		yield return new WaitForSeconds (3);
		SpawnMobs ();
	}

	// Update is called once per frame
	void Update () {
		if (Network.isServer) {
			if (SpawnID > -1) {
				if (_frame.SpawnStacks[SpawnID] <= 0) {
					// This reservation stops Update from starting another respawn every frame
					// during the 3-second wait.
					_frame.SpawnStacks [SpawnID]++;
					StartCoroutine (Respawn ());
				}
			}
		}
	}
}
