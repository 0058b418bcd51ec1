/*
 * Keeps the game-wide registry of units and projectiles in fixed arrays and reaches itself through
 * a static instance. Units sit in players at their ID slot. GiveID hands out the lowest empty slot
 * through a buffered RPC, and RemovePlayer destroys a unit and clears its slot. Starting one
 * second after Awake and then every four seconds, CheckDistance removes units more than 30 away
 * from the local player's unit.
 */
using UnityEngine;

public class GameFrame : MonoBehaviour {
	// Find a script from which other scripts can access
	public static GameFrame ThisGameFrame;
	public GameObject[] players;
	public GameObject[] projectiles;
	public Vector3 RadiantSpawn;
	public Vector3 DireSpawn;
	public int[] SpawnStacks;
	public int stackAmount;
	[SerializeField]
	public GameObject DamageText;
	void Awake () {
		ThisGameFrame = this;
		SpawnStacks = new int[100];
		players = new GameObject[5000];
		projectiles = new GameObject[200];
		InvokeRepeating("CheckDistance",1f,4f);
		Physics2D.IgnoreLayerCollision(11,12,true);
	}
	[RPC]
	void RemovePlayer(int ID,int IDtoRemove, NetworkMessageInfo info){
		if(IDtoRemove < 0 || IDtoRemove >= players.Length || players[IDtoRemove] == null){
			return;
		}
		if(players[IDtoRemove].GetComponent<defaultBodyVars>().EmotionPartner >= 0 && ID >= 0 && ID < players.Length && players[ID] != null){
			players[ID].GetComponent<defaultBodyVars>().finishAnim = true;
		}
		Destroy(players[IDtoRemove].gameObject);
		players[IDtoRemove] = null;
	}
	// Files a unit the server made under the first free slot, on every peer.
	public int GiveID(GameObject unit){
		// Does not write players[id], so until that slot is filled a second call returns the same
		// id.
		int id = 0;
		while(players[id] != null) id++;
		unit.GetComponent<NetworkView>().RPC("GiveObjectID", RPCMode.AllBuffered, unit.GetComponent<defaultBodyVars>().ShowName, id);
		return id;
	}
	void CheckDistance(){
		for(int i = 0;i<players.Length;i++){
			if(i!=StaticNetInfo.id && players[i] != null && Vector2.Distance(players[StaticNetInfo.id].transform.position,players[i].transform.position)>30){
				// Called directly rather than as an RPC, so it passes an empty NetworkMessageInfo
				// and the local id as ID.
				RemovePlayer(StaticNetInfo.id,i,new NetworkMessageInfo());
			}
		}
	}
}
