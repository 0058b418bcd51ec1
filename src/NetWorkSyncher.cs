/*
 * A scene-wide component that receives Unity legacy-networking RPCs and applies them to the game
 * objects held in GameFrame.players, indexed by integer ID. Awake stores the instance in the
 * static main and caches GameFrame and Controls. The static senders rely on that, so they only
 * work after Awake has run. Start either starts a server and spawns the hero, or spawns a client's
 * own body. Most handlers index players directly, while a few check for null first. Server-side
 * handlers such as Clicked and RequestSkillLevelUp check the request and then broadcast follow-up
 * RPCs to every peer.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class NetWorkSyncher : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the most recently awakened instance. SendRequest and SendVarRequest read it,
    /// so calling them before Awake dereferences null.
    /// </summary>
    public static NetWorkSyncher main = null;

    private GameFrame _gameFrame;

    private Controls _control;

    public AskPanel askPanel;

    [SerializeField]
    GameObject ChatBubble;

    [SerializeField]
    GameObject PlayerBody, Hero;


	void Awake()
	{
		main = this;
		// GameObject.Find returns null when no object has that name, so the scene must contain
		// objects named GM and _controls or Awake throws.
		_gameFrame = GameObject.Find("GM").GetComponent<GameFrame>();
		_control = GameObject.Find("_controls").GetComponent<Controls>();
	}

	[RPC]
	void PullTo(Vector3 vec, int id)
	{
		// Only x and y keys are given, so the tween moves the body on those axes over 0.6 seconds
		// with quartic ease-in-out.
		Hashtable hash = new Hashtable();
		hash.Add("x", vec.x);
		hash.Add("y", vec.y);
		hash.Add("time", 0.6f);
		hash.Add("easetype", iTween.EaseType.easeInOutQuart);
		iTween.MoveTo(_gameFrame.players[id],hash);
	}


	[RPC]
	void SendChangeValue(int ID, string adr, int val)
	{
		Debug.Log("TUR"+val);
		// Only the "Flight" address is handled. A value of 1 turns flying on, any other value
		// turns it off, and unknown addresses are ignored.
		switch(adr)
		{
		case "Flight":
			_gameFrame.players[ID].GetComponent<defaultBodyVars>().SetFlying(val==1);
			break;
		}
	}

	public static void SendRequest(string s)
	{
		// Unity appends the sender's NetworkMessageInfo when the server runs AskWithText, which is
		// why that handler declares the extra parameter.
		main.GetComponent<NetworkView>().RPC("AskWithText",RPCMode.Server,s,StaticNetInfo.id);
	}

	public static void SendVarRequest(int a, int b, int c)
	{
		main.GetComponent<NetworkView>().RPC("AWV",RPCMode.Server,a,b,c,StaticNetInfo.id);
	}

	void Start () {
		// The server listens for up to 32 connections on StaticNetInfo.port without NAT
		// punch-through. It spawns the hero with Network.Instantiate in group 0 so peers get a
		// copy. GiveID's result is written to both StaticNetInfo.id and Controls.ID before
		// _initialize runs.
		if (GameObject.Find("NetworkStorage").GetComponent<NetStore>().isServer) {
			Network.InitializeServer(32, StaticNetInfo.port, false);
			GameObject hero = Network.Instantiate(Hero, StaticNetInfo.InitialPosition, Quaternion.identity, 0) as GameObject;
			StaticNetInfo.id = _control.ID = _gameFrame.GiveID(hero);
			_control._initialize();
		}
		// The client spawns its own body and keeps it in ourBody, which AWV later reads to find
		// the local target.
		if (Network.isClient)
			StaticNetInfo.ourBody = Network.Instantiate(PlayerBody, StaticNetInfo.InitialPosition, Quaternion.identity, 0) as GameObject;
	}

	[RPC]
	void SendBuff(bool trigg, int type, int dur, int lvl, int icon, int id)
	{
		// A true trigg adds a buff built from type, duration, level and icon. A false trigg
		// removes by icon alone, so the icon acts as the removal key.
		if(trigg)
			_gameFrame.players[id].GetComponent<CharacterStats>().buffs.AddBuff(type,dur,lvl,icon);
		else
			_gameFrame.players[id].GetComponent<CharacterStats>().buffs.RemoveBuff(icon);
	}
	[RPC]
	void StatsCheck(int id, string s)
	{
		// The expected format is five '#'-separated fields: max health, health regen, speed (used
		// for both defSpeed and MaxSpeed), attack delay and team. For example "500#1.5#0.7#1.2#1".
		// Floats use the invariant culture so '.' decimals parse on any locale. Fewer than five
		// fields throws IndexOutOfRangeException partway through, after the earlier fields are
		// already set.
		string[] stats = s.Split ('#');
		Debug.Log (s);
		Debug.Log (stats [0]);
		Debug.Log (stats [1]);
		_gameFrame.players[id].GetComponent<GameBodyVars>().maxhealth = int.Parse(stats[0]);
		_gameFrame.players[id].GetComponent<GameBodyVars>().healthregen= float.Parse(stats[1], CultureInfo.InvariantCulture);
		_gameFrame.players[id].GetComponent<defaultBodyVars>().defSpeed = float.Parse(stats[2], CultureInfo.InvariantCulture);
		_gameFrame.players[id].GetComponent<defaultBodyVars>().MaxSpeed = float.Parse(stats[2], CultureInfo.InvariantCulture);
		_gameFrame.players[id].GetComponent<GameBodyVars>().AttackDelay= float.Parse(stats[3], CultureInfo.InvariantCulture);
		_gameFrame.players[id].GetComponent<GameBodyVars>().Team= int.Parse(stats[4]);
	}
	[RPC]
	void Unstuck(int id)
	{
		// Moves the body to the world origin, including z = 0.
		_gameFrame.players [id].transform.position = Vector3.zero;
	}
	void OnDisconnectedFromServer()
	{
		ChatScript.AddToChat ("  Server shutted down / Сервер упал :(", 1);
	}
	[RPC]
	void SendEyePos(float posx, float posy, int id)
	{
		if (_gameFrame.players [id] != null) {
			// Only bodies flagged IsAPlayer have their eye target updated. Other bodies are left
			// unchanged.
			if (_gameFrame.players [id].GetComponent<defaultBodyVars> ().IsAPlayer)
				_gameFrame.players [id].GetComponent<EyeManager> ().NewLookPos = new Vector3 (posx, posy, 0);
		}
	}
	[RPC]
	void ServerUseSpell(int spellID, int targetID, Vector3 pos, int ownerID, int SpellHash)
	{
		// The owner's SpellHash is stored before casting starts, and the same hash is passed to
		// StartCasting.
		_gameFrame.players[ownerID].GetComponent<defaultBodyVars>().SpellHash = SpellHash;
		SkillDataBaseScript.SkillDB [spellID].GetComponent<SkillCastingManager> ().StartCasting (ownerID, targetID, pos, SpellHash);
	}

	[RPC]
	void StopSpell(int SpellHash, int ownerID)
	{
		// Dead bodies ignore the stop. Otherwise the animation is cancelled and SpellHash is reset
		// to 0.
		if (!_gameFrame.players [ownerID].GetComponent<GameBodyVars> ().Dead) {
			_gameFrame.players [ownerID].GetComponent<defaultBodyVars> ().CancelAnimation (false);
			_gameFrame.players [ownerID].GetComponent<defaultBodyVars> ().SpellHash = 0;
		}
	}

	[RPC]
	void SendChatMessage_I(string s, int id, string text, int type)
	{
		// "/me" is detected as the first space-separated token. Remove(0,3) keeps the following
		// space, so s = "Player1" with text "/me waves" becomes "<b>Player1 waves</b>". For
		// ordinary messages of type 0, a bubble is also parented to the speaker, 1 + hpbarYoff
		// above its origin.
		string[] com = text.Split(' ');
		if (com [0] == "/me")
		{
			text = text.Remove(0,3);
			ChatScript.AddToChat("<b>"+s+text+"</b>", type);
		}
		else
		{
			ChatScript.AddToChat(s + ": " + text, type);
			if(type==0)
			{
				GameObject b = Instantiate (ChatBubble) as GameObject;
				b.GetComponent<ChatBubbleManager>().SetupBubble (text,_gameFrame.players[id]);
				b.transform.parent = _gameFrame.players[id].transform;
				b.transform.localPosition = new Vector3(0,1+_gameFrame.players[id].GetComponent<GameBodyVars>().hpbarYoff,0);
			}
		}

	}

	[RPC]
	void SendChatMessage(string s)
	{
	}

	[RPC]
	void AWV(int a, int b, int c)
	{
		// Only a == 1 (a target change) is handled: player b's TargetID becomes c, where a
		// negative c means no target. When b is the local player, the old target's name label goes
		// to state 3 and the new target's to state 1. This must happen before the TargetID is
		// overwritten, because it reads the old value.
		switch(a)
		{
		case 1:
			if(b==StaticNetInfo.id)
			{
				if(StaticNetInfo.ourBody.GetComponent<defaultBodyVars>().TargetID>=0 && _gameFrame.players[StaticNetInfo.ourBody.GetComponent<defaultBodyVars>().TargetID]!=null)
					_gameFrame.players [StaticNetInfo.ourBody.GetComponent<defaultBodyVars> ().TargetID].GetComponent<GameBodyVars> ()._NameText.GetComponent<TextText> ().ChangeState (3);
				if(c>=0 && _gameFrame.players [c] != null)
					_gameFrame.players [c].GetComponent<GameBodyVars> ()._NameText.GetComponent<TextText> ().ChangeState (1);
			}
			if(_gameFrame.players[b]!=null)
				_gameFrame.players[b].GetComponent<defaultBodyVars>().TargetID = c;
			else
			Debug.LogWarning("Error in AMV, cant choose "+b);
			break;
		}
	}

	[RPC]
	void AskWithText(string s, int id, NetworkMessageInfo info)
	{

	}

	[RPC]
	void ClientUseSpell(int SpellID, int TargetID, Vector3 pos, int ownerID)
	{

	}


	[RPC]
	void ArenaConfirm(NetworkPlayer ply)
	{

	}

	[RPC]
	void ArenaAsk()
	{
		// Shows the ask panel's button so the local player can answer.
		askPanel.SetButton (true);
	}
	[RPC]
	void Stun(int id, int time)
	{
		// Stopping movement, setting SpellHash to -1 and playing animation 20 with a long duration
		// together hold the body stunned until Unstun cancels the animation.
		_gameFrame.players [id].GetComponent<ObjectMovingRules> ().Stop ();
		_gameFrame.players [id].GetComponent<defaultBodyVars> ().SpellHash = -1;
		_gameFrame.players [id].GetComponent<defaultBodyVars> ().ChangeAnimation (20, 99f, 15, 20, true);
		_gameFrame.players [id].GetComponent<defaultBodyVars> ().Stunned = true;
	}
	[RPC]
	void SendAoE(Vector3 pos, float delay, int ID)
	{
		// EffectDB[1] is a marker destroyed 0.4 seconds after the delay. EffectDB[ID] is revealed
		// through ShowIgnoringHash once the delay ends. With delay 1, the effect shows at 1 s and
		// the marker is removed at 1.4 s.
		GameObject newShot1 = Instantiate(SkillDataBaseScript.EffectDB [1], pos, Quaternion.identity)  as GameObject;
		newShot1.GetComponent<RedThingRemoval>().Invoke("Die",delay+0.4f);
		newShot1.transform.position = pos;
		GameObject newShot = Instantiate(SkillDataBaseScript.EffectDB[ID], pos, Quaternion.identity) as GameObject;
		newShot.GetComponent<ProjectileManager>().Invoke("ShowIgnoringHash",delay);
	}

	[RPC]
	void Unstun(int id)
	{
		_gameFrame.players [id].GetComponent<defaultBodyVars> ().Stunned = false;
		_gameFrame.players [id].GetComponent<defaultBodyVars> ().CancelAnimation (true);
	}

	[RPC]
	public void NetWorkSendMove(float _x, float _y, Vector3 pos, int ID)
	{
		if(_gameFrame.players[ID]!=null)
		{
			// First reconciles the position against pos, then clears following and the pinning
			// that PairClientEmotion sets, and only then starts GoTo toward (_x, _y). Player eyes
			// snap their look to the destination, because both NewLookPos and LookPos are set.
			_gameFrame.players[ID].GetComponent<defaultBodyVars>().SideLook = -1;
			_gameFrame.players[ID].GetComponent<ObjectMovingRules>().CheckForPosition(pos);
			_gameFrame.players[ID].GetComponent<ObjectMovingRules>().SetFollowID(-1);
			_gameFrame.players[ID].GetComponent<defaultBodyVars>().pinned = false;
			_gameFrame.players[ID].GetComponent<ObjectMovingRules>().GoTo(_x,_y);
			if(_gameFrame.players[ID].GetComponent<defaultBodyVars>().IsAPlayer)
			{
				_gameFrame.players[ID].GetComponent<EyeManager>().NewLookPos = new Vector3(_x, _y);
				_gameFrame.players[ID].GetComponent<EyeManager>().LookPos = new Vector3(_x, _y);
			}
		}
	}


	[RPC]
	void CancelSpell(int ID, int SpellID)
	{

	}

	[RPC]
	public void RequestCharChange(int ID, int IDto)
	{
		_gameFrame.players [ID].GetComponent<defaultBodyVars> ().TargetID = IDto;
	}

	[RPC]
	void TeleportAfterCast(int ID, Vector3 pos, int Telehash)
	{
		// Only records the pending teleport: the flag, the hash and the destination. No position
		// changes here.
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().teleportCast = true;
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().teleportHash = Telehash;
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().TelePos = pos;
	}
	[RPC]
	void Respawn(int ID, Vector3 vec)
	{
		// Clears the stun and death flags and cancels the animation. It re-enables the collider on
		// the "Hitbox" child under _hitbox, then places the body at vec.
		_gameFrame.players [ID].GetComponent<defaultBodyVars> ().Stunned = false;
		_gameFrame.players [ID].GetComponent<GameBodyVars> ().Dead = false;
		_gameFrame.players [ID].GetComponent<defaultBodyVars> ().CancelAnimation (true);
		_gameFrame.players [ID].GetComponent<GameBodyVars> ()._hitbox.transform.Find ("Hitbox").GetComponent<CircleCollider2D> ().enabled = true;
		_gameFrame.players [ID].transform.position = vec;
	}

	[RPC]
	void DEAD(int ID)
	{
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().Die();
	}

	[RPC]
	void SynchCharChange(int ID, int IDto)
	{
		_gameFrame.players [ID].GetComponent<defaultBodyVars> ().TargetID = IDto;
	}

	[RPC]
	void PairClientEmotion(int Type, int targetID, int ID)
	{
		_gameFrame.players [ID].GetComponent<defaultBodyVars> ().RefreshMood ();
		_gameFrame.players [targetID].GetComponent<defaultBodyVars> ().RefreshMood ();
		// Both bodies are moved to their midpoint and pinned there as each other's partners. For
		// example, (0,0) and (4,2) meet at (2,1). For types 11 and 13, the target plays Type and
		// the initiator plays Type+1 (12 or 14), each for 180.
		Vector3 meeting0 = Vector3.Lerp(_gameFrame.players [targetID].transform.position, _gameFrame.players [ID].transform.position, 0.5f);
		_gameFrame.players[targetID].transform.position = meeting0;
		_gameFrame.players[ID].transform.position = meeting0;
		_gameFrame.players[targetID].GetComponent<defaultBodyVars>().EmotionPartner = ID;
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().EmotionPartner = targetID;
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().SideLeft = false;
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().pinned = true;
		_gameFrame.players[targetID].GetComponent<defaultBodyVars>().pinned = true;
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().pinnedVec = meeting0;
		_gameFrame.players[targetID].GetComponent<defaultBodyVars>().pinnedVec = meeting0;
		if(Type==11 || Type == 13)
		{
			_gameFrame.players [targetID].GetComponent<defaultBodyVars> ().ChangeAnimation(Type,180,1,1,false);
			_gameFrame.players [ID].GetComponent<defaultBodyVars> ().ChangeAnimation (Type+1,180,1,1,false);
		}
	}

	[RPC]
	void SPAWNPIDOR(Vector3 vec)
	{
	}
	[RPC]
	void ClientEmotion(int Type, int ID)
	{
		_gameFrame.players [ID].GetComponent<defaultBodyVars> ().RefreshMood ();
		// Stops walking and starts animation Type. Type 21 sets eye mood 20 and finishes after 1
		// s. Type 15 sets eye and snout mood 15 and finishes after 60 s.
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().Go = 0;
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().AnimationType = Type;
		_gameFrame.players[ID].GetComponent<defaultBodyVars>().AnimationStart = true;
		if(Type==21)
		{
			_gameFrame.players[ID].GetComponent<defaultBodyVars>().eyeMood = 20;
			_gameFrame.players[ID].GetComponent<defaultBodyVars>().Invoke("SetAnimationFinish",1);
			_gameFrame.players[ID].GetComponent<CharacterColorManager>().TriggerEyeAnim();
		}
		if(Type==15)
		{
			_gameFrame.players[ID].GetComponent<defaultBodyVars>().eyeMood = 15;
			_gameFrame.players[ID].GetComponent<defaultBodyVars>().snoutMood = 15;
			_gameFrame.players[ID].GetComponent<defaultBodyVars>().Invoke("SetAnimationFinish",60);
			_gameFrame.players[ID].GetComponent<CharacterColorManager>().TriggerEyeAnim();
			_gameFrame.players[ID].GetComponent<CharacterColorManager>().TriggerSnoutAnim();
		}
	}

	[RPC]
	public void TeleportPlayer(int ID, float _x, float _y)
	{
		// Keeps the body's current z so depth is unchanged.
		_gameFrame.players[ID].transform.position = new Vector3(_x,_y,_gameFrame.players[ID].transform.position.z);
	}

	[RPC]
	void SetHealth(int hp, int maxhp, int id)
	{
		// The head shake and short hit animation play only when the new hp is below the current
		// value, so healing or equal values skip them.
		if (_gameFrame.players [id].GetComponent<GameBodyVars> ().health > hp) 
		{
			_gameFrame.players [id].GetComponent<defaultBodyVars> ().ShakeHead ();
			_gameFrame.players [id].GetComponent<defaultBodyVars> ().ChangeAnimation (0, 0.3f, 15, 15, false);
		}
		_gameFrame.players[id].GetComponent<GameBodyVars>().health = hp;
		_gameFrame.players[id].GetComponent<GameBodyVars>().maxhealth = maxhp;
	}

	[RPC]
	public void Clicked(string button, int ID)
	{
		// Only button "S" is handled. It halts and freezes the body. If a spell is active
		// (currentSpell >= 0), StopSkill is broadcast. Otherwise GoTo is broadcast on the body's
		// own NetworkView with its current position, so peers stop it in place.
		if(button=="S")
		{
			_gameFrame.players[ID].GetComponent<defaultBodyVars>().Go = 0;
			_gameFrame.players[ID].GetComponent<GameBodyVars>().Freezed = true;
			if(_gameFrame.players[ID].GetComponent<defaultBodyVars>().currentSpell>=0)
			{
				GetComponent<NetworkView>().RPC("StopSkill",RPCMode.All,_gameFrame.players[ID].GetComponent<defaultBodyVars>().currentSpell,ID);
			}
			else
			{
				_gameFrame.players[ID].GetComponent<NetworkView>().RPC("GoTo",RPCMode.All,_gameFrame.players[ID].transform.position.x, _gameFrame.players[ID].transform.position.y);
			}
			
		}

	}

    private void SynchVectors()
    {
        // Broadcasts TeleportPlayer for every non-null player, using its defaultBodyVars.ID, so
        // all peers snap to these positions.
        foreach (GameObject player in _gameFrame.players)
        {
			if(player!=null)
            GetComponent<NetworkView>().RPC("TeleportPlayer", RPCMode.All, player.GetComponent<defaultBodyVars>().ID, player.transform.position.x, player.transform.position.y);
        }
    }

    [RPC]
    private void SetAttackSpeed(int speed)
    {
        // Applies one attack speed to every non-null player.
        foreach (GameObject player in _gameFrame.players)
        {
            if(player!=null)
            player.GetComponent<GameBodyVars>()._attackspeed = speed;
        }
    }

	[RPC]
	private void SetExp(int ID, float _exp)
	{
		// The server skips this. Only clients copy the experience, and SetLevel below follows the
		// same rule.
		if (!Network.isServer) {
			_gameFrame.players [ID].GetComponent<GameBodyVars> ().SetExp (_exp);
		}
	}

	[RPC]
	private void SetLevel(int ID, int lvl, int SkillPoint)
	{
		if (!Network.isServer) {
			_gameFrame.players [ID].GetComponent<GameBodyVars> ().SetLevel (lvl, SkillPoint);
		}
	}

	[RPC]
	public void RequestSkillLevelUp(int ID, int lvl)
	{
		// lvl indexes the skill slot in _scriptSkills. A point is spent only if one is available.
		// A normal skill caps at 5 and needs a player level above twice its level: level 2 to 3
		// needs player level 5 or more. An ultimate caps at 3 and needs a level above 5 + 5 × its
		// level, so upgrades unlock at levels 6, 11 and 16.
		SkillVars skill = _gameFrame.players [ID].GetComponent<SkillManager> ()._scriptSkills [lvl].GetComponent<SkillVars> ();
		if (_gameFrame.players [ID].GetComponent<GameBodyVars> ().skillPoints > 0) {
			if (skill.ultimate == 0) {
				if (skill.level < 5 && _gameFrame.players [ID].GetComponent<GameBodyVars> ().level > skill.level * 2) {
					skill.level++;
					_gameFrame.players [ID].GetComponent<GameBodyVars> ().skillPoints -= 1;
				}
			} else 
			{
				if (skill.level < 3 && _gameFrame.players [ID].GetComponent<GameBodyVars> ().level > 5+skill.level*5) {
					skill.level++;
					_gameFrame.players [ID].GetComponent<GameBodyVars> ().skillPoints -= 1;
				}
			}
		}
		
		// Sent whether or not the upgrade happened, so peers always receive the current level.
		// AllBuffered also replays it to peers that join later.
		_gameFrame.players [ID].GetComponent<NetworkView> ().RPC ("SetSkillLevel", RPCMode.AllBuffered, lvl, skill.level);
	}

	[RPC]
	void Respawnz(int ID)
	{
		_gameFrame.players [ID].GetComponent<GameBodyVars> ().Respawn ();
	}

	[RPC]
	void KillChar(int ID)
	{
		_gameFrame.players [ID].GetComponent<GameBodyVars> ().Die ();
	}

	[RPC]
	void SetTargetHealth(int Target, float health)
	{
		_gameFrame.players[Target].GetComponent<GameBodyVars>().health = health;
	}

	[RPC]
	void StunTarget(int Target, float time)
	{
		_gameFrame.players[Target].transform.Find ("BuffManager").GetComponent<BuffStun> ().Use (time);
	}
		

	[RPC]
	public void BasicAttackPush(string viewID, int PlyID, int PlySource)
	{
		// Takes the first projectile whose viewID string matches and aims it at PlyID. Speed and
		// damage come from the source's stats. If nothing matches, nothing happens.
		foreach (GameObject projectile in _gameFrame.projectiles)
		{
			if(projectile!=null && projectile.GetComponent<NetworkView>().viewID.ToString()==viewID)
			{
				projectile.GetComponent<ProjectileBehaviour>().FollowingID = PlyID;
				projectile.GetComponent<ProjectileBehaviour>().OwnerID = PlySource;
				projectile.GetComponent<ProjectileBehaviour>().Speed=_gameFrame.players[PlySource].GetComponent<GameBodyVars>().BasicSpeed;
				projectile.GetComponent<ProjectileBehaviour>().Damage = _gameFrame.players[PlySource].GetComponent<GameBodyVars>().attackdamage;
				projectile.GetComponent<ProjectileBehaviour>().flying=true;
				break;
			}
		}
	}
	
	[RPC]
	public void StopSkill(int SkillID, int PlayerID)
	{
		// Only raises stopTrigger on the skill in that slot. No state is reset here.
		SkillVars skill = _gameFrame.players [PlayerID].GetComponent<SkillManager> ()._scriptSkills[SkillID].GetComponent<SkillVars>();
			skill.stopTrigger = true;
	}

	[RPC]
	public void UseSkill(int SkillID, int PlayerID, int Stage, int TargetID, float _x = 0, float _y = 0)
	{
		// Copies the target and position onto the skill, and sets triggered last, after all
		// parameters are in place.
		SkillVars skill = _gameFrame.players [PlayerID].GetComponent<SkillManager> ()._scriptSkills[SkillID].GetComponent<SkillVars>();
		skill.TargetID = TargetID;
		skill._x = _x;
		skill._y = _y;
		skill.Stage = Stage;
		skill.triggered = true;
	}
	[RPC]
	public void ServerUseSkill(int SkillID, int PlayerID, int Stage, int TargetID, float _x = 0, float _y = 0, NetworkMessageInfo info = new NetworkMessageInfo())
	{
		// Only the owner of the player's body casts for it; the host's own calls carry the server as sender.
		if (
			info.sender == _gameFrame.players [PlayerID].GetComponent<NetworkView> ().owner
			&& !_gameFrame.players [PlayerID].GetComponent<GameBodyVars> ().casting
			&& !_gameFrame.players[PlayerID].GetComponent<GameBodyVars>().Dead
			&& _gameFrame.players[PlayerID].GetComponent<GameBodyVars>().NumOfStuns<1
		)
		{
			// Any accepted cast lifts the freeze that Clicked's "S" sets. It then uses
			// triggeredServer rather than UseSkill's triggered. Casting, dead or stunned bodies
			// (NumOfStuns of 1 or more) are refused silently.
			_gameFrame.players[PlayerID].GetComponent<GameBodyVars>().Freezed = false;
		SkillVars skill = _gameFrame.players [PlayerID].GetComponent<SkillManager> ()._scriptSkills[SkillID].GetComponent<SkillVars>();
		skill.TargetID = TargetID;
		skill._x = _x;
		skill._y = _y;
		skill.Stage = Stage;
		skill.triggeredServer = true;
		}
	}
}
