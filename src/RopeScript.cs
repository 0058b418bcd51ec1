/*
 * Builds a rope between two players from three spawned pieces and times them by Invoke. A flying
 * piece starts at the owner's snout and reaches the target in 0.75 s, when it is hung on the
 * target and the piece on the target's wing is shown. Both pieces are destroyed at 3 s. The line
 * follows the owner and the flying piece's Anchor, and goes once either of them is gone.
 */
using UnityEngine;

public class RopeScript : MonoBehaviour {


	public GameObject obj;
	public GameObject RopedGO;
	public GameObject FlyingThingGO;

	private GameObject Line;
	private GameObject Roped;
	private GameObject FlyingThing;

	public void Init(int OwnerID, int TargetID) {
		Line = Instantiate(obj);
		Roped = Instantiate(RopedGO);
		FlyingThing = Instantiate(FlyingThingGO);
		FlyingThing.GetComponent<TimedSpawner>().OwnerID=OwnerID;
		FlyingThing.GetComponent<TimedSpawner>().TargetID=TargetID;
		FlyingThing.transform.position = GameFrame.ThisGameFrame.players[OwnerID].GetComponent<defaultBodyVars>().anim.transform.Find("Ear").Find("Main").Find("SnoutPos").transform.position;
		Line.GetComponent<TestLineRendering>().target=FlyingThing.transform.Find("Anchor").gameObject;
		Line.GetComponent<TestLineRendering>().owner=GameFrame.ThisGameFrame.players[OwnerID];
		Roped.transform.position=Vector3.zero;
		Roped.transform.parent = GameFrame.ThisGameFrame.players[TargetID].GetComponent<defaultBodyVars>().anim.transform.Find("Wing");
		Roped.transform.localPosition = new Vector3(0.018f,-0.017f,-0.1f);
		Roped.transform.localRotation = Quaternion.Euler(0,0,78.69f);
		Roped.transform.localScale = new Vector3(0.4f,-0.65f,1f);
		// InitBegin shows the flying piece and starts its 0.75 s move, so the Reparent below fires
		// just as that move ends.
		FlyingThing.GetComponent<TimedSpawner>().InitBegin(); 
		FlyingThing.GetComponent<TimedSpawner>().Invoke("Reparent",0.75f);
		Roped.GetComponent<TimedSpawner>().Invoke("Init",0.75f);
		Roped.GetComponent<TimedSpawner>().Invoke("Die",3f);
		FlyingThing.GetComponent<TimedSpawner>().Invoke("Die",3f);
	}
}
