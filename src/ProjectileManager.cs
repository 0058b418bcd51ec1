/*
 * A spell effect, hidden until shown. Show, ExitAnimation and Launch act only while the owner's
 * SpellHash still equals hash, so a cancelled cast (StopSpell sets it to 0) shows nothing;
 * ShowIgnoringHash shows it in any case. Launch sends the bullet from where it is to the player
 * followID (Instahit: there at once), where it strikes. A struck bullet, and an effect once its
 * Show or ShowIgnoringHash has run, goes 0.5 s later.
 */
using UnityEngine;

public class ProjectileManager : MonoBehaviour {
	public Vector3 subPos;
	public int ownerID;
	public int hash;
	public int followID = -1;
	public bool Instahit;

	private bool flying;
	private float speed = 8f;

	void Awake () {
		SetVisible(false);
	}

	void SetVisible (bool a) {
		foreach (Renderer r in GetComponentsInChildren<Renderer>()) r.enabled = a;
	}

	bool Current () {
		GameObject owner = GameFrame.ThisGameFrame.players[ownerID];
		return owner != null && owner.GetComponent<defaultBodyVars>().SpellHash == hash;
	}

	public void Show () {
		if (Current()) SetVisible(true);
		Invoke("Die", 0.5f);
	}

	public void ShowIgnoringHash () {
		SetVisible(true);
		Invoke("Die", 0.5f);
	}

	public void ExitAnimation () {
		if (!Current()) return;
		SetVisible(true);
		if (GetComponent<Animator>() != null) GetComponent<Animator>().SetTrigger("Exit");
	}

	public void Launch () {
		if (!Current() || followID < 0 || GameFrame.ThisGameFrame.players[followID] == null) {
			Die();
			return;
		}
		SetVisible(true);
		transform.parent = null;
		flying = true;
		if (Instahit) {
			transform.position = GameFrame.ThisGameFrame.players[followID].transform.position;
			Strike();
		}
	}

	void Update () {
		if (!flying) return;
		GameObject target = GameFrame.ThisGameFrame.players[followID];
		if (target == null) {
			Die();
			return;
		}
		Vector3 d = target.transform.position - transform.position;
		d.z = 0;
		if (d.magnitude <= speed * Time.deltaTime) {
			transform.position = target.transform.position;
			Strike();
		} else {
			transform.position += d / d.magnitude * speed * Time.deltaTime;
		}
	}

	void Strike () {
		flying = false;
		if (GetComponent<Animator>() != null) GetComponent<Animator>().SetTrigger("Hit");
		Invoke("Die", 0.5f);
	}

	public void Die () {
		Destroy(gameObject);
	}
}
