/*
 * Fades this object to 35% opacity over 0.5 s while a player-tagged collider stays in its trigger.
 * It fades back over 1 s on exit.
 */
using UnityEngine;

public class TransparencyManager : MonoBehaviour {
	bool Act;
	void OnTriggerStay2D(Collider2D other) {
		if (other.tag == "ourPlayer" || other.tag == "Player") {
			if (!Act) {
				Act = true;
				iTween.FadeTo(gameObject, 0.35f, 0.5f);
			}
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		if (other.tag == "ourPlayer" || other.tag == "Player") {
			Act = false;
			iTween.FadeTo(gameObject, 1f, 1f);

		}
	}
}
