/*
 * Targeted beam skill for a body. It deals 199 damage and a 1.5-second stun, then goes on a
 * 5-second cooldown. FixedUpdate polls flags on the SkillVars connector. A client request goes
 * through UseClient to the server's ServerUseSkill. ServerUse checks the target and broadcasts
 * UseSkill with stage 0 if the target is within 3 units, or stage 1 if not. Stage 0 starts the
 * cast animation in ForceUse. Stage 1 follows the target until it is within 3 units; the server
 * then broadcasts stage 0. When the animation reports it has cast, every peer shows the beam
 * effect on the target, but only the server applies damage and stun and pushes the new health to
 * the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LunaBeamScript : MonoBehaviour
{

    [SerializeField]
    private Transform Basic;
    private Transform NewBasic;
    private SkillVars _connector;
    private Transform ourBody;
    private Transform enemyBody;
    private Animator anim;
    private AnimationManager animManager;
    [SerializeField]
    private Sprite _icon;
    private int _targetID = -1;
    private GameBodyVars GameVars;
    /// <summary>
    /// Damage is dealt through ReceiveDamage with 0 as its second argument.
    /// </summary>
    private int Damage = 199;
    private bool casting;
    private NetWorkSyncher NetWork;
    private bool _preCasting;
    private defaultBodyVars _defBody;
    private GameBodyVars _gameBody;
    private Controls _controls;
    private float CooldownTime;

	public LunaBeamScript() 
	{
	}

    void Start() 
	{
        NetWork = GameObject.Find("GM").GetComponent<NetWorkSyncher>();
        _gameBody = transform.parent.GetComponent<GameBodyVars>();
        casting = false;
        _defBody = transform.parent.GetComponent<defaultBodyVars>();
        _controls = GameObject.Find("_controls").GetComponent<Controls>();
        animManager = transform.parent.Find("CharacterPrefab").GetComponent<AnimationManager>();
        anim = transform.parent.Find("CharacterPrefab").Find("CharacterPrefabAnim").GetComponent<Animator>();
        GameVars = transform.parent.GetComponent<GameBodyVars>();
        _connector = transform.GetComponent<SkillVars>();
        ourBody = transform.parent;
        // Only the locally controlled body claims a UI slot. Each such skill takes the next value
        // of AmountOfUsingSkills, so the first is 0, the next 1, and so on.
        if (_defBody.ID == _controls.ID)
        {
            _connector.Dispence(_controls.AmountOfUsingSkills);
            _controls.AmountOfUsingSkills++;
        }
	}

    /// <summary>
    /// Points the UI button named "Skill" plus skillNum at this skill's icon and redraws it; this
    /// runs only when SpriteTrigger is set.
    /// </summary>
    private void CheckSprites()
    {
        Camera.main.transform.Find("UI").Find("Skill" + _connector.skillNum).GetComponent<SkillIconScript>().type = 0;
        Camera.main.transform.Find("UI").Find("Skill" + _connector.skillNum).GetComponent<SkillIconScript>()._icon = _icon;
        Camera.main.transform.Find("UI").Find("Skill" + _connector.skillNum).GetComponent<SkillIconScript>().RefreshIcon();
        Camera.main.transform.Find("UI").Find("Skill" + _connector.skillNum).GetComponent<SkillIconScript>().RefreshSkillNums(0);
    }


    /// <summary>
    /// The 0.2 s delay lines the hit up with the beam animation. The target is taken from
    /// _connector.TargetID, and the new health goes to other peers while the stun RPC goes to all.
    /// </summary>
    private IEnumerator SetTimerBeforeDamage()
    {
        yield return new WaitForSeconds(0.2f);
        enemyBody.GetComponent<GameBodyVars>().ReceiveDamage(Damage, 0, _defBody.ID);
        GameObject.Find("GM").GetComponent<NetWorkSyncher>().GetComponent<NetworkView>().RPC("SetTargetHealth", RPCMode.Others, _connector.TargetID,
                    enemyBody.GetComponent<GameBodyVars>().health);
        GameObject.Find("GM").GetComponent<NetWorkSyncher>().GetComponent<NetworkView>().RPC("StunTarget", RPCMode.All, _connector.TargetID, 1.5f);
    }

    private IEnumerator SetTimerBeforeVanish()
    {
        yield return new WaitForSeconds(0.35f);
        // Removes the local beam effect after 0.35 s; every peer makes its own.
        Destroy(NewBasic.gameObject);
    }

    IEnumerator SetCooldown()
    {
        _connector.onCooldown = true;
        yield return new WaitForSeconds(CooldownTime); //Время кулдауна скилла
        _connector.onCooldown = false;
    }

    /// <summary>
    /// Calling this again mid-cast does nothing. It locks the caster in place, clears any follow
    /// order and starts animation 2; the release happens once AnimationManager sets _casted.
    /// </summary>
    private void ForceUse(int t_ID)
    {
        if (!casting)
        {
            GameVars.casting = true;
            _connector.Repeat = true;
            anim.SetBool("Moveable", false);
            anim.SetInteger("AnimationToStart", 2);
            anim.SetTrigger("StartAnimation");
            animManager._sub.Loaded = false;
            animManager._casted = false;
            casting = true;
            _defBody.Moveable = false;
            _defBody.Go = 0;
            _targetID = t_ID;
            enemyBody = GameObject.Find("GM").GetComponent<GameFrame>().players[t_ID].transform;
            _defBody.FollowID = -1;
        }
    }


    [RPC]
    private void ServerUse(int t_ID)
    {
        GameFrame frame = GameObject.Find("GM").GetComponent<GameFrame>();
        // Drops IDs that are out of range or point at an empty slot.
        if (t_ID < 0 || t_ID >= frame.players.Length || frame.players[t_ID] == null)
        {
            return;
        }
        enemyBody = frame.players[t_ID].transform;
        // Nothing happens during cooldown or against a dead target. The 3-unit check gives stage 0
        // (cast now) or stage 1 (walk in first).
        if (!_connector.onCooldown && !enemyBody.GetComponent<GameBodyVars>().Dead)
        {
            _defBody.currentSpell = _connector.skillNum;
            _targetID = t_ID;
            if (Vector3.Distance(ourBody.position, enemyBody.position) < 3)
            {
                NetWork.GetComponent<NetworkView>().RPC("UseSkill", RPCMode.All, _connector.skillNum, _defBody.ID, 0, t_ID, 0f, 0f);
            }
            else
            {
                NetWork.GetComponent<NetworkView>().RPC("UseSkill", RPCMode.All, _connector.skillNum, _defBody.ID, 1, t_ID, 0f, 0f);

            }
        }
    }

    private void UseClient()
    {
        // Needs a chosen body other than the caster itself, and a learned skill (level above 0).
        if (MMOControls.current.ChosenID >= 0 && MMOControls.current.ChosenID != _defBody.ID
            && _connector.level > 0)
        {
            if (!Network.isServer)
            {
                NetWork.GetComponent<NetworkView>().RPC("ServerUseSkill", RPCMode.Server, _connector.skillNum, _defBody.ID, 0, MMOControls.current.ChosenID, 0f, 0f);
            }
            else
            {
                // The host calls the server handler directly instead of sending an RPC to itself.
                NetWork.ServerUseSkill(_connector.skillNum, _defBody.ID, 0, MMOControls.current.ChosenID, 0f, 0f);
            }
        }
    }

    void FixedUpdate () 
    {
        if (_connector.SpriteTrigger)
        {
            CheckSprites();
            _connector.SpriteTrigger = false;
        }
        // A stop or stun cancels everything before the other flags are handled: it clears the
        // pre-cast, the follow order, the animation and the casting flags, and frees movement.
        if (_connector.stopTrigger || _connector.stunTrigger)
        {
            _connector.stopTrigger = false;
            _connector.stunTrigger = false;
            _targetID = -1;
            _preCasting = false;
            _defBody.currentSpell = -1;
            _defBody.FollowID = -1;
            _defBody.Moveable = true;
            _connector.Repeat = false;
            casting = false;
            GameVars.casting = false;
            anim.SetTrigger("Cancel");
            anim.SetInteger("AnimationToStart", 0);
            anim.speed = 1f;
        }
        if (_connector.triggeredClient)
        {
            _connector.triggeredClient = false;
            UseClient();
        }
        // Flags are handled in order: client request, server validation, then the broadcast stage.
        if (_connector.triggeredServer)
        {
            _connector.triggeredServer = false;
            ServerUse(_connector.TargetID);
        }


        if (_connector.triggered)
        {
            _connector.triggered = false;
            if (_connector.Stage == 0)
            {
                ForceUse(_connector.TargetID);
            }
            if (_connector.Stage == 1)
            {
                _defBody.FollowID = _connector.TargetID;
                _preCasting = true;
            }
        }
        if (_preCasting)
        {
            // Only the server decides the caster has closed in; it then broadcasts stage 0 so
            // every peer starts the cast.
            if (Network.isServer && Vector3.Distance(ourBody.position, enemyBody.position) < 3)
            {
                NetWork.GetComponent<NetworkView>().RPC("UseSkill", RPCMode.All, _connector.skillNum, _defBody.ID, 0, _connector.TargetID, 0f, 0f);
                _preCasting = false;
            }
        }

        if (casting)
        {
            if (_connector.stunTrigger) //если стоим в ступоре
            {
                _connector.stunTrigger = false;
                anim.SetTrigger("Cancel");
                anim.SetInteger("AnimationToStart", 0);
                casting = false;
                anim.speed = 1f;
            }
            // On the server, a cast ends without effect if the body switched to another spell.
            if (_defBody.currentSpell != _connector.skillNum && Network.isServer)
            {
                casting = false;
                _preCasting = false;
            }
            if (animManager._casted)
            {
                anim.SetBool("Moveable", true);
                _targetID = -1;
                animManager._sub.Loaded = false;
                animManager._casted = false;
                _defBody.currentSpell = -1;
                _defBody.FollowID = -1;
                anim.speed = 1f;
                _defBody.Moveable = true;
                GameVars.casting = false;
                casting = false;
                // The 5 s cooldown starts when the cast finishes, not when it was requested.
                CooldownTime = 5;
                StartCoroutine(SetCooldown());

                NewBasic = Instantiate(Basic, enemyBody.position, ourBody.rotation) as Transform;
                // Parenting the effect to the target makes it follow the target while it plays.
                NewBasic.parent = enemyBody;
                NewBasic.Find("LucentBeam").GetComponent<Animator>().Play("LucentBeam");
                if (Network.isServer)
                {
                    StartCoroutine(SetTimerBeforeDamage());
                }
                StartCoroutine(SetTimerBeforeVanish());
            }
        }
        // Clears a stun that arrived while idle, so it cannot cancel a later cast.
        if (_connector.stunTrigger)
        {
            _connector.stunTrigger = false;
        }
	}
}
