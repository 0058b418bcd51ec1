/*
 * A piece that RopeScript makes, hidden until used: InitBegin shows it and sends it from where it
 * stands to the target player, Reparent hangs it on the target, Init shows it, Die destroys it.
 */
using UnityEngine;

public class TimedSpawner : MonoBehaviour {
	public int OwnerID;
	public int TargetID;

	void Awake () {
		Show(false);
	}

	void Show (bool a) {
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.enabled = a;
	}

	public void InitBegin () {
		Show(true);
		iTween.MoveTo(gameObject, GameFrame.ThisGameFrame.players[TargetID].transform.position, 0.75f);
	}

	public void Reparent () {
		if (GameFrame.ThisGameFrame.players[TargetID] != null)
			transform.parent = GameFrame.ThisGameFrame.players[TargetID].transform;
	}

	public void Init () {
		Show(true);
	}

	public void Die () {
		Destroy(gameObject);
	}
}
