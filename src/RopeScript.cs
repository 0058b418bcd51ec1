using UnityEngine;

public class RopeScript : MonoBehaviour {


	public GameObject obj;
	public GameObject RopedGO;
	public GameObject FlyingThingGO;

	private GameObject CurObj;
	private GameObject RPGO;
	private GameObject FlyingThing;

	public void Init(int OwnerID, int TargetID) {
		CurObj = Instantiate(obj);
		RPGO = Instantiate(RopedGO);
		FlyingThing = Instantiate(FlyingThingGO);
		FlyingThing.GetComponent<TimedSpawner>().OwnerID=OwnerID;
		FlyingThing.GetComponent<TimedSpawner>().TargetID=TargetID;
		FlyingThing.transform.position = GameFrame.ThisGameFrame.players[OwnerID].GetComponent<defaultBodyVars>().anim.transform.Find("Ear").Find("Main").Find("SnoutPos").transform.position;
		CurObj.GetComponent<TestLineRendering>().target=FlyingThing.transform.Find("Anchor").gameObject;
		CurObj.GetComponent<TestLineRendering>().owner=GameFrame.ThisGameFrame.players[OwnerID];
		RPGO.transform.position=Vector3.zero;
		RPGO.transform.parent = GameFrame.ThisGameFrame.players[TargetID].GetComponent<defaultBodyVars>().anim.transform.Find("Wing");
		RPGO.transform.localPosition = new Vector3(0.018f,-0.017f,-0.1f);
		RPGO.transform.localRotation = Quaternion.Euler(0,0,78.69f);
		RPGO.transform.localScale = new Vector3(0.4f,-0.65f,1f);
		FlyingThing.GetComponent<TimedSpawner>().InitBegin(); 
		FlyingThing.GetComponent<TimedSpawner>().Invoke("Reparent",0.75f);
		RPGO.GetComponent<TimedSpawner>().Invoke("Init",0.75f);
		RPGO.GetComponent<TimedSpawner>().Invoke("Die",3f);
		FlyingThing.GetComponent<TimedSpawner>().Invoke("Die",3f);
	}
}
