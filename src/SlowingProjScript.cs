/*
 * Runs a castable targeted shot on a skill object parented to a hero. Start gives the local
 * player's own hero an icon in the next free slot. Each FixedUpdate then consumes the SkillVars
 * flags in order: cancel, client request, server validation and cast start. A Stage 0 trigger
 * starts the cast animation and freezes movement. When AnimationManager reports the cast finished,
 * movement is restored, a 3-second cooldown starts and the server network-spawns the Basic
 * projectile.
 */
using UnityEngine;
using System.Collections;

public class SlowingProjScript : MonoBehaviour {

	[SerializeField]
	private Transform Basic;

    [SerializeField]
    private Sprite _icon;

	private float CooldownTime = 3f;
	private int Damage = 199;

	private Transform NewBasic;

	private SkillVars _connector;
	private Transform ourBody;
	private Transform enemyBody;
	private Animator anim;
	private AnimationManager animManager;
	private GameBodyVars GameVars;
	private bool casting;
	private NetWorkSyncher NetWork;
	private bool _preCasting;

	private defaultBodyVars _defBody;
	private GameBodyVars _gameBody;
	private Controls _controls;

	private Vector3 Destination;
	private int _targetID = -1;

	// Use this for initialization
	void Start () 
	{
		NetWork = GameObject.Find ("GM").GetComponent<NetWorkSyncher> ();
		_gameBody = transform.parent.GetComponent<GameBodyVars> ();
		casting = false;
		_defBody = transform.parent.GetComponent<defaultBodyVars> ();
		_controls = GameObject.Find ("_controls").GetComponent<Controls>();
		animManager = transform.parent.Find ("CharacterPrefab").GetComponent<AnimationManager> ();
		anim = transform.parent.Find ("CharacterPrefab").Find("CharacterPrefabAnim").GetComponent<Animator> ();
		GameVars = transform.parent.GetComponent<GameBodyVars> ();
		_connector = transform.GetComponent<SkillVars>();
		ourBody = transform.parent;
		// Only the hero whose ID matches the local Controls ID gets an icon, and
		// AmountOfUsingSkills advances so the next skill takes the following slot.
		if (_defBody.ID == _controls.ID)
		{
			_connector.Dispence(_controls.AmountOfUsingSkills);
			_controls.AmountOfUsingSkills++;
		}
	}

	void CheckSprites()
	{
		Camera.main.transform.Find("UI").Find("Skill" + _connector.skillNum.ToString()).GetComponent<SkillIconScript>().type = 0;
        Camera.main.transform.Find("UI").Find("Skill" + _connector.skillNum.ToString()).GetComponent<SkillIconScript>()._icon = _icon;
        Camera.main.transform.Find("UI").Find("Skill" + _connector.skillNum.ToString()).GetComponent<SkillIconScript>().RefreshIcon();
		Camera.main.transform.Find ("UI").Find("Skill" + _connector.skillNum.ToString ()).GetComponent<SkillIconScript> ().RefreshSkillNums (0);
	}

	/// <summary>
	/// onCooldown stays true for CooldownTime seconds, during which ServerUse refuses to broadcast
	/// the skill.
	/// </summary>
	IEnumerator SetCooldown()
	{
		_connector.onCooldown = true;
		yield return new WaitForSeconds(CooldownTime);
		_connector.onCooldown = false;
	}

	void ForceUse(int t_ID)
	{
		// Repeated triggers during a cast are ignored; Destination comes from _x and _y on
		// SkillVars, and following is dropped so ObjectMovingRules stops steering.
		if (!casting) 
		{
			GameVars.casting = true;
			_connector.Repeat = true;
			anim.SetBool ("Moveable", false);
			anim.SetInteger ("AnimationToStart", 2);
			anim.SetTrigger ("StartAnimation");
			animManager._sub.Loaded = false;
			animManager._casted = false;

			casting = true;
			_defBody.Moveable = false;
			_defBody.Go = 0;
			Destination = new Vector3 (_connector._x, _connector._y, 0);
			_defBody.FollowID = -1;
		}
	}

	[RPC]
	void ServerUse(int t_ID = -1, float x = 0, float y = 0)
	{
		
		GameFrame frame = GameObject.Find ("GM").GetComponent<GameFrame> ();
		// Rejects out-of-range, empty or dead targets, and any request made while on cooldown,
		// before anything is broadcast; a point shot has no target (-1).
		if (t_ID < -1 || t_ID >= frame.players.Length || (t_ID >= 0 && frame.players [t_ID] == null))
			return;
		enemyBody = t_ID < 0 ? null : frame.players [t_ID].transform;
		if (!_connector.onCooldown && (enemyBody == null || !enemyBody.GetComponent<GameBodyVars> ().Dead))	
		{
            _defBody.currentSpell = _connector.skillNum;
            _targetID = t_ID;
			NetWork.GetComponent<NetworkView>().RPC ("UseSkill", RPCMode.All, _connector.skillNum, _defBody.ID, 0, t_ID, x, y);
		}
	}

	void UseClient()
	{
		if (_connector.level > 0)
		{
			float mouseX = Input.mousePosition.x;
			float mouseY = Input.mousePosition.y;
			Vector2 dest = Camera.main.ScreenToWorldPoint(new Vector3(mouseX, mouseY, 0));
			// Clients route the request to the server by RPC; the server calls ServerUseSkill
			// directly with the same arguments: target -1 and the mouse point.
			if (!Network.isServer)NetWork.GetComponent<NetworkView>().RPC ("ServerUseSkill", RPCMode.Server, _connector.skillNum, _defBody.ID, 0, -1, dest.x, dest.y);
			else NetWork.ServerUseSkill(_connector.skillNum, _defBody.ID, 0, -1, dest.x, dest.y);
		}
	}
	
	void FixedUpdate () 
	{
		if (_connector.SpriteTrigger)
		{
			CheckSprites();
			_connector.SpriteTrigger = false;
		}

		// Cancels are handled before new triggers, so when a cancel and a fresh trigger arrive in
		// the same step, the new request still runs after the reset.
		if (_connector.stopTrigger || _connector.stunTrigger)
		{
			_connector.stopTrigger = false;
			_connector.stunTrigger = false;
			_targetID = -1;
			_defBody.currentSpell = -1;
			_defBody.FollowID = -1;
			_defBody.Moveable = true;
			_connector.Repeat = false;
			casting = false;
			GameVars.casting = false;
			anim.SetTrigger ("Cancel");
			anim.SetInteger ("AnimationToStart", 0);
			anim.speed = 1;
			
		}

		if (_connector.triggeredClient)
		{
			_connector.triggeredClient = false;
			UseClient();
		}

		if (_connector.triggeredServer)
		{
			_connector.triggeredServer = false;
			ServerUse(_connector.TargetID, _connector._x, _connector._y);
		}

		if (_connector.triggered)
		{
			_connector.triggered = false; 
			if (_connector.Stage == 0)
			{
				ForceUse (_connector.TargetID);
			}
			// Stage 1 only sets FollowID, so ObjectMovingRules moves the hero toward the target
			// player.
			if (_connector.Stage == 1)
			{
				_defBody.FollowID = _connector.TargetID;

				_preCasting = true;
			}
		}

		if (casting)
		{
			// Flips whenever _side equals the sign of own x minus destination x, with equal x
			// counting as -1; at x 5 with destination 2 that sign is 1.
			if (animManager._side == (ourBody.position.x - Destination.x > 0 ? 1 : -1)) animManager.Flip();

			if (_connector.stunTrigger)
			{
				_connector.stunTrigger = false;
				anim.SetTrigger ("Cancel");
				anim.SetInteger ("AnimationToStart", 0);
				casting = false;
				anim.speed = 1;
			}

			// On the server, another spell taking currentSpell ends this cast without firing.
			if (_defBody.currentSpell != _connector.skillNum && Network.isServer)
			{
				casting = false;
				_preCasting = false;
			}

			if (animManager._casted)
			{

				anim.SetBool ("Moveable", true);

				_targetID = -1;

				animManager._sub.Loaded = false;
				animManager._casted = false;
				_defBody.currentSpell = -1;
				_defBody.FollowID = -1;
				anim.speed = 1;

				_defBody.Moveable = true;
				GameVars.casting = false;
				casting = false;

				StartCoroutine(SetCooldown());

				// Only the server spawns the projectile, offset by StartOff with x mirrored by
				// _side; other peers receive it through Network.Instantiate.
				if (Network.isServer)
				NewBasic = Network.Instantiate(Basic, ourBody.transform.Find("CharacterPrefab").transform.Find("CharacterPrefabAnim").transform.position + 
					new Vector3(_gameBody.StartOff.x * -animManager._side, _gameBody.StartOff.y), ourBody.rotation, 0) as Transform;

				

			}
		}

		if (_connector.stunTrigger)
		{
			_connector.stunTrigger = false;
		}

	}
}
