/*
 * The rope: each frame its LineRenderer runs from owner to target, and it goes when either is gone.
 */
using UnityEngine;

public class TestLineRendering : MonoBehaviour {
	public GameObject target;
	public GameObject owner;

	void Update () {
		if (target == null || owner == null) {
			Destroy(gameObject);
			return;
		}
		GetComponent<LineRenderer>().SetPosition(0, owner.transform.position);
		GetComponent<LineRenderer>().SetPosition(1, target.transform.position);
	}
}
