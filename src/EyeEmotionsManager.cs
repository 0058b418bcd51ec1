/*
 * Pins this object to a fixed local position after animation each frame. A coroutine repeats
 * forever; each round it waits 3 to 9 whole seconds and, when CurrentMood is 0, asks the ancestor
 * five levels up to change animation.
 */
using UnityEngine;
using System.Collections;

public class EyeEmotionsManager : MonoBehaviour {

	void LateUpdate () {
		transform.localPosition = new Vector3(0.29f, 0.313f, 0.001f);
	}

	void Start () {
		StartCoroutine(MoodTick());
	}
	
	IEnumerator MoodTick()
	{
		yield return new WaitForSeconds(Random.Range(3,10));//wait x seconds
		if(GetComponent<Animator>().GetInteger("CurrentMood") == 0){
			GetComponent<Animator>().ResetTrigger("FinishMood");
			transform.parent.parent.parent.parent.parent.GetComponent<defaultBodyVars>().ChangeAnimation(0, 0.65f, 10, 0, false);
		}
		StartCoroutine(MoodTick());
	}
}
