/*
 * Component with empty Start and Update, adding no behaviour.
 */
using UnityEngine;

public class AnimationVars : MonoBehaviour {
	void Start () {
	}

	void Update () {

	}
}
