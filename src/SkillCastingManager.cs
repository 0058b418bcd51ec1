/*
 * Starts a configured skill cast from a caster toward a target, reading both from
 * GameFrame.ThisGameFrame.players by ID. StartCasting works out a single delay, finTime, and sets
 * the caster's animation, stopping and facing. It then spawns whichever prefabs are assigned: an
 * effect on the caster, an effect on the caster's MagicAnchor, a hit effect on the target, and a
 * bullet. Each spawned prefab's ProjectileManager gets the owner ID and spell hash, and its next
 * step is scheduled with Invoke at finTime.
 */
using UnityEngine;

public class SkillCastingManager : MonoBehaviour {
	public Vector3 pos;
	public int type;
	public float CastingTime;
	public int AnimationNum;
	public int AnimationMood;
	public float MoodDuration;
	public bool Stopping;
	public bool ChaseSide;
	public int WarningType;
	public bool AttackDelayDependant;
	public bool RopeSpell;
	public GameObject WarningGO;
	public GameObject StaticEffect;
	public GameObject AnchorEffect;
	public GameObject Bullet;
	public GameObject HitEffect;
	public GameObject InstantTargetEffect;
	/// <summary>
	/// This array is read again at the start of StartCasting, so each cast indexes the current
	/// players array.
	/// </summary>
	GameObject[] plys = GameFrame.ThisGameFrame.players;

	public void StartCasting(int ownerID, int targetID, Vector3 targetPos, int SpellHash) {
		plys = GameFrame.ThisGameFrame.players;

		// With AttackDelayDependant, CastingTime 0.5 plus an AttackDelay of 0.3 gives 0.8 s. Every
		// delayed call below uses this value.
		float finTime = CastingTime;
		if (this.AttackDelayDependant)
			finTime = CastingTime + plys [ownerID].GetComponent<GameBodyVars> ().AttackDelay;

		if (RopeSpell) {
			this.GetComponent<RopeScript> ().Init (ownerID, targetID);
		}

		if (WarningType == 1) {
			// The warning line is created only when the target is the local client's own unit, so
			// only the targeted player sees it. It removes itself when the cast time ends.
			if (targetID == StaticNetInfo.id) {
				GameObject _warning = Instantiate (WarningGO) as GameObject;
				_warning.GetComponent<LineRenderer> ().sortingLayerName = "Ground";
				_warning.GetComponent<LineManager> ().Started = true;
				_warning.GetComponent<LineManager> ().id1 = ownerID;
				_warning.GetComponent<LineManager> ().id2 = targetID;
				_warning.GetComponent<LineManager> ().Invoke ("_Destroy", finTime);

			}
		}

		// AnimationMood is passed as both the eye mood and the snout mood.
		plys [ownerID].GetComponent<defaultBodyVars>().ChangeAnimation (AnimationNum, MoodDuration, AnimationMood, AnimationMood, false);
		if (Stopping)
			plys[ownerID].GetComponent<defaultBodyVars>().Go = 0;
		if (ChaseSide)
			plys [ownerID].GetComponent<defaultBodyVars> ().SideLook = targetID;


		if (StaticEffect != null) {
			GameObject _tempprojectile = Instantiate (StaticEffect) as GameObject;
			_tempprojectile.transform.localPosition = Vector3.zero;
			// Setting parent keeps the world position, so the local position is set again below
			// from subPos.
			_tempprojectile.transform.parent = plys[ownerID].transform;
			// When the caster faces left, x scale is flipped and subPos is mirrored, e.g. (0.3,
			// 0.2, 0) becomes (-0.3, 0.2, 0).
			if (_tempprojectile.transform.parent.GetComponent<defaultBodyVars> ().SideLeft) {
				_tempprojectile.transform.localScale = new Vector3 (-_tempprojectile.transform.localScale.x,
					_tempprojectile.transform.localScale.y, 1);

				_tempprojectile.transform.localPosition = Vector3.Scale (_tempprojectile.GetComponent<ProjectileManager> ().subPos, new Vector3 (-1, 1, 1));
			} else {
				_tempprojectile.transform.localPosition = _tempprojectile.GetComponent<ProjectileManager> ().subPos;
			}
			_tempprojectile.GetComponent<ProjectileManager>().ownerID = ownerID;
			_tempprojectile.GetComponent<ProjectileManager>().hash = SpellHash;
			// Die is always scheduled at 5 s, whatever finTime is.
			_tempprojectile.GetComponent<ProjectileManager>().Invoke ("ExitAnimation", finTime);
			_tempprojectile.GetComponent<ProjectileManager>().Invoke ("Die", 5f);
		}

		if (AnchorEffect != null) {
			GameObject _tempprojectile = Instantiate (AnchorEffect) as GameObject;
			_tempprojectile.transform.localPosition = Vector3.zero;

			_tempprojectile.transform.parent = plys [ownerID].GetComponent<defaultBodyVars>().MagicAnchor.transform;
			// Zeroed again after parenting, because the parent assignment kept the world position.
			_tempprojectile.transform.localPosition = Vector3.zero;
			// Each negative x scale up the hierarchy flips the effect once, so two negative
			// ancestors cancel out. This assumes the anchor has at least four ancestors above it.
			if (_tempprojectile.transform.parent.parent.localScale.x < 0) {
				_tempprojectile.transform.localScale = new Vector3 (-_tempprojectile.transform.localScale.x,
					_tempprojectile.transform.localScale.y, 1);
			}
			if (_tempprojectile.transform.parent.parent.parent.parent.parent.localScale.x < 0) {
				_tempprojectile.transform.localScale = new Vector3 (-_tempprojectile.transform.localScale.x,
					_tempprojectile.transform.localScale.y, 1);
			}

			_tempprojectile.GetComponent<ProjectileManager>().ownerID = ownerID;
			_tempprojectile.GetComponent<ProjectileManager>().hash = SpellHash;
			_tempprojectile.GetComponent<ProjectileManager>().Invoke ("ExitAnimation", finTime);
			_tempprojectile.GetComponent<ProjectileManager>().Invoke ("Die", 5f);
		}

		if (HitEffect != null) {
			GameObject _tempprojectile = Instantiate (HitEffect) as GameObject;
			_tempprojectile.GetComponent<ProjectileManager> ().ownerID = ownerID;
			// The hit effect sits at the target's origin and is only shown at finTime.
			_tempprojectile.transform.parent = plys [targetID].transform;
			_tempprojectile.transform.localPosition = Vector3.zero;
			_tempprojectile.GetComponent<ProjectileManager>().hash = SpellHash;
			_tempprojectile.GetComponent<ProjectileManager>().Invoke ("Show", finTime);
		}

		if (Bullet != null) {
			GameObject _tempprojectile = Instantiate (Bullet) as GameObject;
			_tempprojectile.GetComponent<ProjectileManager>().ownerID = ownerID;
			_tempprojectile.GetComponent<ProjectileManager>().hash = SpellHash;
			_tempprojectile.GetComponent<ProjectileManager> ().followID = targetID;
			// A non-instahit bullet starts at the caster's anchor. An instahit bullet stays where
			// Instantiate placed it, and both launch at finTime.
			if (!_tempprojectile.GetComponent<ProjectileManager> ().Instahit) {
				_tempprojectile.transform.parent = plys [ownerID].GetComponent<defaultBodyVars>().MagicAnchor.transform;
				_tempprojectile.transform.localPosition = Vector3.zero;
				_tempprojectile.transform.position = plys[ownerID].GetComponent<defaultBodyVars> ().MagicAnchor.transform.position;
				_tempprojectile.GetComponent<ProjectileManager>().Invoke ("Launch", finTime);
			} else {
				_tempprojectile.GetComponent<ProjectileManager>().Invoke ("Launch", finTime);
			}
		}
	}
}
