/*
 * Places a marker for the local player's entry in GameFrame's player list and shows or hides it.
 * With FollowID set, the marker sits over the followed player; while moving with no follow, it
 * sits at the CheckingX/CheckingY point; otherwise it is hidden. Nothing happens until
 * StaticNetInfo.id is non-negative.
 */
using UnityEngine;

public class ArrowScript : MonoBehaviour {
	GameFrame _gameFrame;
	Controls _control;


	void Awake() {
		// Both objects are found by name, so GM and _controls must exist when this component
		// awakes.
		_gameFrame = GameObject.Find("GM").GetComponent<GameFrame>();
		_control = GameObject.Find("_controls").GetComponent<Controls>();
	}
	
	void Update () {
		if (StaticNetInfo.id>-1) {
			int follow= _gameFrame.players[StaticNetInfo.id].GetComponent<defaultBodyVars>().FollowID;
			// A Go of 0 with no follow falls through to the hide branch.
			if (follow<0 && _gameFrame.players[StaticNetInfo.id].GetComponent<defaultBodyVars>().Go!=0) {
				Component[] renderers = this.GetComponentsInChildren(typeof(Renderer));

				foreach (Renderer renderer in renderers)
				{
				    renderer.enabled = true;
				}

				transform.position = new Vector3(
				                                 _gameFrame.players[StaticNetInfo.id].GetComponent<defaultBodyVars>().CheckingX,
				                                 _gameFrame.players[StaticNetInfo.id].GetComponent<defaultBodyVars>().CheckingY,
				                                 this.transform.position.z);
			} else if (follow>=0) {

				Component[] renderers = this.GetComponentsInChildren(typeof(Renderer));

				foreach (Renderer renderer in renderers)
				{
				    renderer.enabled = true;
				}

				// Sits above the followed player by that player's hpbarYoff plus 0.3.
				transform.position=new Vector3(_gameFrame.players[follow].transform.position.x, 
				                               _gameFrame.players[follow].transform.position.y 
				                               +
				                               _gameFrame.players[follow].GetComponent<GameBodyVars>().hpbarYoff + 0.3f, 
				                               this.transform.position.z);
			} else {
				Component[] renderers = this.GetComponentsInChildren(typeof(Renderer));

				foreach (Renderer renderer in renderers)
				{
				    renderer.enabled = false;
				}
			}
		}

	}
}
