/*
 * A UI label moved under the Canvas that follows _T with an offset every LateUpdate and destroys
 * itself once _T is gone. It keeps two child markers just outside the text's width, and
 * ChangeState drives the Animator's "State" integer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextText : MonoBehaviour {
	[SerializeField]public GameObject _T;

	private GameObject leftPoint;
	private GameObject rightPoint;
	public Vector3 subVector = Vector3.zero;

	public Text str;

	void Awake () {
		this.transform.parent = GameObject.Find ("Canvas").transform;
		this.GetComponent<Text > ().transform.localScale = Vector3.one;
		leftPoint = transform.Find ("ChooseSpriteLeft").gameObject;
		rightPoint = transform.Find ("ChooseSpriteRight").gameObject;
			
	}

	public void ConnectBars () {
		_T.GetComponent<GameBodyVars>()._bars.transform.parent = this.transform;
	}
		
	void LateUpdate () {
		if (_T == null) {
			Destroy (this.gameObject);
		} else {
            this.transform.position = (_T.transform.position + subVector);
		}
		// A preferredWidth of 100 puts the left marker at x -58 and the right one at 59.
		leftPoint.transform.localPosition = new Vector3 (-(this.GetComponent<Text> ().preferredWidth / 2) - 8f, 3.0f, 0);
		rightPoint.transform.localPosition = new Vector3 (this.GetComponent<Text> ().preferredWidth / 2 + 9f, 3.0f, 0);
	}

	public void ChangeState (int state) {
		// While State is 1, only a request for 3 changes it, and it changes to 0. Every other
		// request is ignored.
		if (this.GetComponent<Animator> ().GetInteger ("State") == 1) {
			if (state == 3)
			this.GetComponent<Animator>().SetInteger ("State", 0);
		} else {
			this.GetComponent<Animator>().SetInteger ("State", state);
		}
	}
}
