/*
 * Per-unit state for movement, facing, animation, mood and network setup. The GiveObjectID RPC
 * sets the ID and name and registers the object in GameFrame.players. A client then asks the
 * server for status, and the server replies with getCharInfo's '#'-joined string. ReceiveStatus
 * parses that string in the same order and calls Initialize. ChangeAnimation schedules
 * SetAnimationFinish and SetAnimationFinishMood with Invoke, and the mood finish chains to mood 10
 * for 0.65 s before clearing.
 */
using UnityEngine;
using System;

public class defaultBodyVars : MonoBehaviour {
	public int ID = -999;
	public int Go;
	public string ShowName = "Default";
	public int FollowID = -1;
	public float Accelerator = 0.1f;
	public float defSpeed = 2f;
	public float MaxSpeed = 2f;
	public float CurrentSpeed;
	public float SpeedBonus;
	public bool SideLeft = true;
	public bool Moveable = true;
	public int currentSpell = -1;
	public float CheckingX;
	public float CheckingY;
	public int TargetID = -1;
	public bool Stunned;
	public bool CheckForTP;
	public int SpawnID;
	public bool Flying;
	public int EmotionPartner = -1;
	public int teleportHash = -1;
	private GameFrame _gameFrame;
	private GameBodyVars _vars;
	[SerializeField] public Animator anim;
	private Controls _control;
	public int SpellHash;
	public bool IsAPlayer;
	public int snoutMood;
	public Color CoatColor;
	public Color ManeColor;
	public Color EyeColor;
	public bool teleportCast;
	public bool pinned;
	public Vector3 pinnedVec;
	public Vector3 TelePos;
	public bool Male = false;

	public int AnimationType = 0;
	public bool AnimationStart = false;
	public bool finishAnim = false;
	public int eyeMood = 0;
	public bool finishMood = false;
	public int moodFinisher = 0;

	public GameObject MagicAnchor;
	public int SideLook;


	[RPC]void SetSkillLevel (int lvl, int SkillPoint) {
		var skills = gameObject.GetComponent<SkillManager> ()._scriptSkills;
		// A negative or too-large level, or a missing skill object, leaves everything unchanged.
		if (skills == null || lvl < 0 || lvl >= skills.Length || skills [lvl] == null) {
			return;
		}
		skills [lvl].GetComponent<SkillVars>().level = SkillPoint;

		// The icon refresh runs only for the unit the local Controls owns. Level 2 updates the UI
		// child "Skill2".
		if (ID == _control.ID) {
			Camera.main.transform.Find("UI").Find("Skill" + lvl).GetComponent<SkillIconScript>().RefreshSkillNums(SkillPoint);
		}
	}

	public void ShakeHead () {
		if (GetComponent<defaultBodyVars>().IsAPlayer) {
			this.transform.Find ("CharacterPrefab").Find ("CharacterPrefabAnim").Find("Ear").Find("Main").GetComponent<Animator>().SetInteger("Random", UnityEngine.Random.Range(0, 2));
			this.transform.Find ("CharacterPrefab").Find ("CharacterPrefabAnim").Find("Ear").Find("Main").GetComponent<Animator>().SetTrigger("Hit");
		}
	}

	public void RefreshMood () {
		eyeMood = 0;
		snoutMood = 0;
	}

	public void SetFlying (bool a) {
		// The Hitbox child's physics layer and the Animator's Mode are switched together.
		_vars._hitbox.transform.Find ("Hitbox").gameObject.layer = a ? 12 : 11;
		Flying = a;
		if (a) {
			anim.SetInteger ("Mode", 1);
		} else {
			anim.SetInteger ("Mode", 0);
		}
	}

	public void CancelAnimInvokes () {
		this.CancelInvoke ("SetAnimationFinish");
	}

	public void ChangeAnimation (int id, float time, int mood = 0, int snoutmood = 0, bool loop = false) {
		// An id of 0 or below, or the one already playing, does not restart the finish timer.
		// Repeating the current animation therefore does not extend it.
		if (id > 0 && id != AnimationType) {
			this.CancelInvoke ("SetAnimationFinish");
			this.Invoke ("SetAnimationFinish", time);
			AnimationType = id;
			AnimationStart = true;
		}

		// Eye mood is skipped while stunned. The eye and snout branches share one
		// SetAnimationFinishMood timer, so the later call's time wins.
		if (mood > 0 && !Stunned) {
			this.CancelInvoke ("SetAnimationFinishMood");
			this.Invoke ("SetAnimationFinishMood", time);
			eyeMood = mood;

			if (GetComponent<defaultBodyVars>().IsAPlayer) {
				GetComponent<CharacterColorManager>().TriggerEyeAnim();
			}
		}

		if (snoutmood > 0 || snoutmood == -1) {
			this.CancelInvoke ("SetAnimationFinishMood");
			this.Invoke ("SetAnimationFinishMood", time);
			snoutMood = snoutmood;
			if (GetComponent<defaultBodyVars>().IsAPlayer) {
				GetComponent<CharacterColorManager>().TriggerSnoutAnim();
			}
		}
	}

	public void Die () {
		// Death plays animation 15 for 60 s. CancelAnimation will not interrupt it unless forced.
		this.ChangeAnimation (15, 60f, 15, 15, false);
		GetComponent<ObjectMovingRules> ().Stop ();
		GetComponent<GameBodyVars> ().Dead = true;
		GetComponent<GameBodyVars> ().health = 0;
		GetComponent<GameBodyVars> ()._hitbox.transform.Find("Hitbox").GetComponent<CircleCollider2D>().enabled = false;
	}

	void Update () {
		// A pinned unit is put back at pinnedVec every frame, overriding any movement.
		if (pinned) {
			this.transform.position = pinnedVec;
			if (EmotionPartner > 0) {
				SideLeft = false;
			}
		}

		// A negative SideLook stops facing tracking. Otherwise the unit faces left when the
		// watched player is to its left.
		if (SideLook >= 0) {
			if (GameFrame.ThisGameFrame.players[SideLook] != null) {
				SideLeft = this.transform.position.x > GameFrame.ThisGameFrame.players[SideLook].transform.position.x;
			}
		}
	}

	public void SetAnimationFinish () {
		// A teleport is applied only when the finishing animation belongs to the teleport's spell.
		if (teleportCast && teleportHash == SpellHash) {
			transform.position = TelePos;
			teleportCast = false;
		}
		AnimationType = -1;
		finishAnim = true;
	}
		
	public void CancelAnimation (bool forced = false) {
		// && binds tighter than ||, so this reads: not 15 and not 20, or forced.
		if (AnimationType != 15 && AnimationType != 20 || forced) {
			RefreshMood();
			finishAnim = true;
			AnimationType = -1;
		}
	}

	public void SetAnimationFinishMood () {
		// The first finish sets eye mood 10 and snout -1 for 0.65 s, and the second sees 10 and
		// clears both. While stunned, eye mood is not set to 10, so the chain reschedules every
		// 0.65 s.
		if (eyeMood == 10) {
			RefreshMood ();
		} else {
			GetComponent<defaultBodyVars>().ChangeAnimation(0, 0.65f, 10, -1, false);
		}
	}

	private string getCharInfo () {
		// Field order must match the indices 0 to 14 in ReceiveStatus. A name containing '#' would
		// shift every later field.
		return _vars.level + "#" + _vars.Team + "#" + _vars.health + "#" + _vars.mana + "#" + this.transform.position + "#"
			+ ShowName + "#" + _vars._h + "#" + _vars._s + "#" + _vars._e
				+ "#" + _vars._d + "#" + _vars._ex + "#" + _vars._l + "#" + Utils.ColorToHex(CoatColor) + "#" + Utils.ColorToHex(ManeColor) + "#" + Utils.ColorToHex(EyeColor);
	}

	[RPC]
	void GiveObjectID (string Name, int _ID) {
		ID = _ID;
		ShowName = Name;
		PushIntoArray ();
	}
		
	void Awake () {
		_control = GameObject.Find ("_controls").GetComponent<Controls> ();
		_vars = GetComponent<GameBodyVars> ();
		_gameFrame = GameObject.Find ("GM").GetComponent<GameFrame> ();
	}


	public void Initialize () {
		if (IsAPlayer)
			GetComponent<CharacterColorManager>().SetColors(ManeColor, CoatColor, EyeColor, ManeColor);
		// Only the owning instance sets StaticNetInfo.id, which SkillCastingManager compares
		// against to show warnings.
		if (GetComponent<NetworkView>().isMine) {
			StaticNetInfo.id = ID;
			MMOControls.current.Init();
		}
	}

	private void PushIntoArray () {
		// ID indexes players directly, so it must be within that array.
		_gameFrame.players [ID] = this.gameObject;
		if (Network.isClient) {
			// Only clients ask. The server answers the requesting player alone.
			GetComponent<NetworkView>().RPC ("AskForStatus", RPCMode.Server, Network.player);
		}
	}

	[RPC]
	private void AskForStatus (NetworkPlayer _ply) {
		GetComponent<NetworkView>().RPC ("ReceiveStatus", _ply, getCharInfo());
	}

	[RPC]
	private void ReceiveStatus (string s) {
		string[] ss = s.Split('#');
		_vars.level = int.Parse(ss[0]);
		_vars.Team = int.Parse(ss[1]);
		_vars.health = int.Parse(ss[2]);
		_vars.mana = int.Parse(ss[3]);
		// Position comes back from the "(x, y, z)" text written by getCharInfo.
		this.transform.position = Utils.getVector3(ss[4]);
		ShowName = ss [5];
		_vars._h = int.Parse(ss[6]);
		_vars._s = int.Parse(ss[7]);
		_vars._e = int.Parse(ss[8]);
		_vars._d = int.Parse(ss[9]);
		_vars._ex = int.Parse(ss[10]);
		_vars._l = int.Parse(ss[11]);
		CoatColor = Utils.HexToColor(ss[12]);
		ManeColor = Utils.HexToColor(ss[13]);
		EyeColor = Utils.HexToColor(ss[14]);
		Initialize();
	}
}
