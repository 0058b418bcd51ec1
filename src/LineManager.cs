/*
 * The warning line of a cast aimed at this player: while Started, its LineRenderer runs from
 * player id1 to player id2; _Destroy removes it.
 */
using UnityEngine;

public class LineManager : MonoBehaviour {
	public bool Started;
	public int id1;
	public int id2;

	void Update () {
		if (Started && GameFrame.ThisGameFrame.players[id1] != null && GameFrame.ThisGameFrame.players[id2] != null) {
			GetComponent<LineRenderer>().SetPosition(0, GameFrame.ThisGameFrame.players[id1].transform.position);
			GetComponent<LineRenderer>().SetPosition(1, GameFrame.ThisGameFrame.players[id2].transform.position);
		}
	}

	public void _Destroy () {
		Destroy(gameObject);
	}
}
