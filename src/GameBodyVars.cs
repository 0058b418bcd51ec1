/*
 * Holds a unit's stats and drives its life cycle. Awake builds the name label, hitbox, buff holder
 * and health bars. Start sets level 1 and fills health and mana. Update regenerates health,
 * redraws the bars and, on the server, runs the death check. ReceiveDamage lowers health and
 * records the attacker. CheckForDeath then splits experience among nearby enemy heroes through
 * GiveExp, whose level-ups call SetLevel and LoadStats and are broadcast by RPC.
 */
using UnityEngine;
using System.Collections;
public class GameBodyVars : MonoBehaviour {
	/////////////////.
	// VISUAL VARS //.
	/////////////////.
	[SerializeField]
	GameObject _hitBoxMain;
	[SerializeField]
	GameObject _BarsMain;
	[SerializeField]
	GameObject BuffManager;
	[SerializeField]
	GameObject ShowName;
	public GameObject _bars;
	defaultBodyVars _player;
	NetWorkSyncher _network;
	public GameObject _hitbox;
	Controls _control;
	Transform _target;
	GameFrame _gameFrame;
	GameObject _buffs;
	public GameObject _NameText;
	//////////////.
	// BASE VARS//.
	//////////////.
	public int _h;
	public int _e;
	public int _d;
	public int _s;
	/// <summary>
	/// GiveRandomStat can raise _ex to at most 10; LoadStats turns it into ExpMultiplier, so 10
	/// points give 1 + 10*0.1 = 2.0 times the experience.
	/// </summary>
	public int _ex;
	/// <summary>
	/// Drives both crit and evade chance in LoadStats: 0.1 + _l*0.025, so _l = 10 gives 0.35.
	/// </summary>
	public int _l;
	public bool Dead;
	public bool Creep;
	public float AttackDelay = 0.5f;
	public Vector3 StartOff;
	float hpregenK = 0.4f;
	float mpregenK = 0.4f;
	float meleedamageK = 7;
	float rangeddamageK = 5;
	float meleedamage = 15;
	float rangeddamage = 10;
	float meleespeedvalueK = 0.08f;
	float rangedspeedvalueK = 0.08f;
	float meleehealthincrease = 40;
	float rangedhealthincrease = 25;
	public float attackspeedperlevel;
	public float healthregenperlevel;
	public float hpperlevel;
	public float attackdamageperlevel;
	public float expperlevel;
	public float mpperlevel;
	public float RangedSprite;
	public bool IsTower;
	public float mpregenperlevel;
	public bool Freezed;
	public float hpbarYoff;
	public int LastAttack = -1;
	public int LastPlayerAttack = -1;
	public float AggrRange = 2;
	float ExpMultiplier = 1;
	float CritChance = 0.1f;
	float EvadeChance = 0.1f;
	public float str_;
	public float agi_;
	public bool SingleSpawn = false;
	public float _int_;
	public float strregen = 0.03f;
	public float strinc = 19;
	public float strperlvl;
	public float agispeed = 0.15f;
	public float agiperlvl;
	public float intregen = 0.04f;
	public float intinc = 13;
	public float intperlvl;
	public int SkillMode = 0;
	public float str;
	public bool invisible = false;
	public bool anti_invisible = false;
	public float agi;
	public float subMoveCount = 0;
	public float _int;
	public int herotype = 0;
	public float herotypenum = 0;
	public int UIspells = 0;
	public float mana;
	public float Xpulse;
	public float mpregen;
	public float _mpregen;
	public float attackdamage;
	public float _attackdamage;
	public float health;
	public float maxhealth;
	public float _maxhealth;
	public float maxmana= 100f;
	public float _maxmana= 100f;
	public float exp;
	/// <summary>
	/// Level-1 value of expcurrent, the experience this unit is worth when killed; SetLevel adds
	/// expperlevel for each level above 1.
	/// </summary>
	public float _exp = 100f;
	public float expcurrent = 50;
	public float range = 2f;
	public bool Ranged = true;
	public float size = 40;
	public float _attackspeed;
	public float BasicSpeed = 2f;
	public float MoveSpeed = 1.5f;
	public float attackspeed;
	public string CharName = "Luna";
	public float healthregen;
	public float _healthregen;
	public float GoldValue;
	public float GoldWorth = 300;
	public float Goldperlevel = 0;
	public float CurrentGold = 0;
	public int Kills = 0;
	public int Deaths = 0;
	public int level;
	public float MaxExp = 1;
	public bool firstSpawn;
	public int NumOfStuns = 0;
	public int Team = 0;
	public int skillPoints;
	public bool casting = false;
	/// <summary>
	/// Looks up the shared objects by name ("_controls" and "GM"), so those must exist before this
	/// body awakes. It then clones the prefabs and parents all but the name label to this body.
	/// </summary>
	void Awake(){
		_control = GameObject.Find("_controls").GetComponent<Controls>();
		_gameFrame = GameObject.Find("GM").GetComponent<GameFrame>();
		_network = GameObject.Find("GM").GetComponent<NetWorkSyncher>();
		_player = this.transform.GetComponent<defaultBodyVars>();
		// ADD NAMETEXT
		_NameText = (GameObject)Instantiate(ShowName);
		_NameText.GetComponent<TextText>()._T = this.gameObject;
		/////////////////////
		_hitbox = (GameObject)Instantiate(_hitBoxMain);
		// Respawn and CheckForDeath reach the collider through a child named "Hitbox" under this
		// clone, so the prefab must keep that child.
		_hitbox.name = "FullBlackCircle";
		_hitbox.transform.parent = this.transform;
		_hitbox.transform.localPosition = new Vector3(0,0.05f,0.15f);
		//////////////////////
		_buffs = (GameObject)Instantiate(BuffManager);
		_buffs.transform.parent = this.transform;
		_buffs.name = "BuffManager";
		/////////////////////
		_bars = (GameObject)Instantiate(_BarsMain);
		_bars.transform.parent = this.transform;
		_bars.name = "Bars";
		_bars.transform.localPosition = new Vector3(0,0,0.15f);
		// Runs last because it needs the bars clone created just above.
		_NameText.GetComponent<TextText>().ConnectBars();
	}
	/// <summary>
	/// Raises stunTrigger on every skill transform the SkillManager lists and stops movement;
	/// within this class only Respawn sets Moveable back to true.
	/// </summary>
	public void Bash(){
		foreach(Transform T in GetComponent<SkillManager>()._scriptSkills){
			T.GetComponent<SkillVars>().stunTrigger = true;
		}
		_player.Moveable = false;
	}
	/// <summary>
	/// Adds one point to a randomly picked stat among the six, each capped at 10. Nothing happens
	/// once their sum reaches 55 (the full 60 minus 5). A draw that lands on a stat already at 10
	/// is redrawn, and the loop gives up after 100000 draws.
	/// </summary>
	void GiveRandomStat(){
		bool TriggerExit = false;
		int i = 0;
		if(_h+_d+_l+_e+_ex+_s < 10*6-5){
		while(TriggerExit == false){
			i++;
			int RandInt = UnityEngine.Random.Range(1,7);
			switch(RandInt){
			case 1:
				if(_h< 10){
					_h++;
					TriggerExit = true;
				}
				break;
			case 2:
				if(_d< 10){
					_d++;
					TriggerExit = true;
				}
				break;
			case 3:
				if(_s< 10){
					_s++;
					TriggerExit = true;
				}
				break;
			case 4:
				if(_e< 10){
					_e++;
					TriggerExit = true;
				}
				break;
			case 5:
				if(_l< 10){
					_l++;
					TriggerExit = true;
				}
				break;
			case 6:
				if(_ex< 10){
					_ex++;
					TriggerExit = true;
				}
				break;
			}
			if(i > 99999){
				TriggerExit = true;
			}
		}
		}
	}
	/// <summary>
	/// Scales the gain by ExpMultiplier and rounds it. It then levels up once for each full MaxExp,
	/// adding a random stat and a skill point each time, and finally broadcasts level and exp as
	/// buffered RPCs. Example: _ex = 2 and a gain of 25 give round(30) = 30; with MaxExp = 1 the
	/// strict test loops 29 times and leaves exp at 1.
	/// </summary>
	public void GiveExp(float _exp){
		exp += Mathf.Round(_exp*ExpMultiplier);
		while(exp > MaxExp){
			exp -= MaxExp;
			GiveRandomStat();
			SetLevel(level+1,skillPoints+1);
			LoadStats();
		}
		_network.GetComponent<NetworkView>().RPC("SetLevel",RPCMode.AllBuffered,_player.ID,level,skillPoints);
		_network.GetComponent<NetworkView>().RPC("SetExp",RPCMode.AllBuffered,_player.ID,exp);

	}
	public void SetExp(float _exp){
		exp = _exp;
	}
	/// <summary>
	/// Recomputes every scaled stat as base + perLevel*(lvl-1), so level 1 gives the bare base.
	/// Example: _maxhealth 500 and hpperlevel 40 at level 3 give 580. Current health and mana are
	/// left unchanged.
	/// </summary>
	public void SetLevel(int lvl, int skillpoints){
		level = lvl;
		skillPoints = skillpoints;
		maxhealth = _maxhealth + hpperlevel*(lvl-1);
		maxmana = _maxmana + mpperlevel*(lvl-1);
		healthregen = _healthregen + healthregenperlevel*(lvl-1);
		mpregen = _mpregen + mpregenperlevel*(lvl-1);
		attackdamage = _attackdamage + attackdamageperlevel*(lvl-1);
		attackspeed = _attackspeed + attackspeedperlevel*(lvl-1);
		expcurrent = _exp + expperlevel*(lvl-1);
		_player.defSpeed = MoveSpeed;
	}
	/// <summary>
	/// Runs after Awake, so the bars and name label already exist when LoadStats positions them.
	/// </summary>
	void Start () {
		SetLevel(1,1);
		health = maxhealth;
		mana = maxmana;
		LoadStats();
		// The chain of Find calls requires the CharacterPrefab/CharacterPrefabAnim/_target
		// hierarchy; Update reads _target every frame.
		_target = transform.Find("CharacterPrefab").transform.Find("CharacterPrefabAnim").transform.Find("_target").transform;
	}
	/// <summary>
	/// Derives the chances and the multiplier from the stat counters. Update also calls it every
	/// frame while alive, so stat changes take effect at once.
	/// </summary>
	void LoadStats(){

		CritChance = 0.1f+_l*0.025f;
		EvadeChance = 0.1f+_l*0.025f;
		ExpMultiplier = 1.0f+_ex*0.1f;
		/////////////////////////
		/////////TEXT//BARS//////
		/////////////////////////
		_bars.transform.localPosition = new Vector3(0,hpbarYoff-70,this.transform.position.z);
		_NameText.GetComponent<TextText>().subVector = Vector3.up*1.1f;
		_NameText.GetComponent<UnityEngine.UI.Text>().text = _player.ShowName;
	}
	/// <summary>
	/// A true firstSpawn leaves the position unchanged. Otherwise team 1 goes to RadiantSpawn and
	/// every other team, including 0, goes to DireSpawn.
	/// </summary>
	public void Respawn(){
		Dead = false;
		_player.Moveable = true;
		_player.Go = 0;
		health = maxhealth;
		mana = maxmana;
		_hitbox.transform.Find("Hitbox").GetComponent<Collider2D>().enabled = true;
		if(!firstSpawn){
			if(Team == 1){
				transform.position = _gameFrame.RadiantSpawn;
			}else{
				transform.position = _gameFrame.DireSpawn;
			}
		}
	}
	/// <summary>
	/// Frees one count in the spawn stack for this unit's SpawnID. If this is the locally
	/// controlled unit, it also shows the Hider cover, drops control and detaches the camera.
	/// </summary>
	public void Die(){
		_gameFrame.SpawnStacks[_player.SpawnID]--;
		Dead = true;
		_player.Moveable = false;
		_player.Go = 0; 
		health = -1;
		/////////////
		if(_control.ID == _player.ID){
			GameObject.Find("Hider").transform.GetComponent<Renderer>().enabled = true;
			_control.ID = -1;
			_control.inControl = false;
			Camera.main.transform.parent = null;
		}
	}
	/// <summary>
	/// Counts enemy non-creep units within 8 and splits expcurrent evenly among them, so 150 with
	/// three heroes nearby gives 50 each. Dead is set before the yield, so the Update calls during
	/// the 2-second wait do not start the death again.
	/// </summary>
	IEnumerator CheckForDeath(){
		if(health<0 && !Dead){
			int Amount = 0;
			foreach(GameObject G in _gameFrame.players){
				if(G != null){
					if(G.GetComponent<GameBodyVars>().Team != Team){
						if(Utils.GetRange(G.transform.position,transform.position) <8f){
							if(!G.GetComponent<GameBodyVars>().Creep){
								Amount++;
							}
						}
					}
				}
			}
			if(Amount>0){
			foreach(GameObject G in _gameFrame.players){
				if(G != null){
						if(G.GetComponent<GameBodyVars>().Team != Team){
							if(Utils.GetRange(G.transform.position,transform.position) <8f){
								if(!G.GetComponent<GameBodyVars>().Creep){
									G.GetComponent<GameBodyVars>().GiveExp(expcurrent/(Amount));
								}
							}
						}
				}
			}
			}
			////// RUPEES ////////////
			foreach(GameObject G in _gameFrame.players){
				if(G != null){
						if(G.GetComponent<GameBodyVars>().Team != Team){
							if(Utils.GetRange(G.transform.position,transform.position) <8f){
								if(!G.GetComponent<GameBodyVars>().Creep){
									Amount++;
								}
							}
						}
				}
			}
			if(Amount>0){
			foreach(GameObject G in _gameFrame.players){
				if(G != null){
						if(G.GetComponent<GameBodyVars>().Team != Team){
							if(Utils.GetRange(G.transform.position,transform.position) <8f){
								if(!G.GetComponent<GameBodyVars>().Creep){
									if(Creep){
										if(G.GetComponent<defaultBodyVars>().ID == LastHit){
										}
									}else{
										if(G.GetComponent<defaultBodyVars>().ID == LastHitHero){
										}
									}

								}
							}
						}
				}
			}
			}
			_network.GetComponent<NetworkView>().RPC("KillChar",RPCMode.All,_player.ID);
			Dead = true;
			_hitbox.transform.Find("Hitbox").GetComponent<Collider2D>().enabled = false;
			yield return new WaitForSeconds(2f);
			StopCoroutine(CheckForDeath());
			// Clears this view's buffered RPCs before destroying it across the network.
			Network.RemoveRPCs(GetComponent<NetworkView>().viewID);
			Network.Destroy(GetComponent<NetworkView>().viewID);
		}
	}
	/// <summary>
	/// The bars get zero height while health is full, which hides them. Width grows with max
	/// health: 400 gives (0.6 + 1)*80 = 128.
	/// </summary>
	void updateUI(){
		int BarsOff = 1;
		if(health >= maxhealth){
			BarsOff = 0;
		}
		if(Team == 0){
		_hitbox.transform.Find("_1").GetComponent<SpriteRenderer>().color = Color.black;
		_hitbox.transform.Find("_2").GetComponent<SpriteRenderer>().color = Color.black;
		}
		if(Team == 1){
			_hitbox.transform.Find("_1").GetComponent<SpriteRenderer>().color = Color.red;
			_hitbox.transform.Find("_2").GetComponent<SpriteRenderer>().color = Color.red;
		}
		if(Team == 2){
			_hitbox.transform.Find("_1").GetComponent<SpriteRenderer>().color = Color.blue;
			_hitbox.transform.Find("_2").GetComponent<SpriteRenderer>().color = Color.blue;
		}
		/////////////////////////
		/////////TEXT//BARS//////
		/////////////////////////
		/////////////////////////
		_bars.transform.localScale = new Vector3(0.6f+Mathf.Sqrt(maxhealth/400),BarsOff,1)*80f;
		_bars.transform.Find("Bars_health").transform.localScale = new Vector3(health/maxhealth,1,1);
		_bars.transform.Find("Bars_background").transform.localScale = new Vector3(1,0.75f,1);
		_bars.transform.Find("Bars_mana").transform.localScale = new Vector3(0,0,1);
	}
	void Update () {
		///////////////////
		// Regeneration //
		/////////////////
		if(!Dead){
			LoadStats();
			// Adds healthregen/60 each frame, so at 60 frames per second a unit regains
			// healthregen per second. Once health reaches the maximum, it is clamped back to
			// maxhealth.
			if(health < maxhealth){health += healthregen/60;}else{health = maxhealth;}

		}
		updateUI();
		//////////////////
		// Death/Kill ////
		//////////////////
		////////////
		StartOff = _target.localPosition;
		// Only the server decides deaths; clients learn of them through the KillChar RPC.
		if(Network.isServer && !Dead){
			StartCoroutine(CheckForDeath());
		}
	}
	/// <summary>
	/// Slot index in GameFrame.players of the last damager; LastHitHero is updated only for
	/// non-creep damagers.
	/// </summary>
	public int LastHit = -1;
	public int LastHitHero = -1;
	[RPC]
	void CreateTextBubble(string s){
		// Spawns the popup 0.4 above the unit, with up to 0.25 of random horizontal jitter so
		// stacked hits don't overlap.
		GameObject TextBubble = (GameObject)Instantiate(_gameFrame.DamageText,transform.position+Vector3.up*0.4f+Vector3.right*UnityEngine.Random.Range(-0.25f,0.25f),transform.rotation);
		TextBubble.transform.Find("DamageText").GetComponent<DamageTextScript>().StartText(s, Color.red,0);
	}
	/// <summary>
	/// Only Type 0 can be evaded or crit. An evade sets Damage to 0, and doubling 0 still shows
	/// "Miss!". Example: 37.6 with a crit becomes 75.2, floors to 75 and shows "75!". Damager must
	/// be a valid index into GameFrame.players.
	/// </summary>
	public void ReceiveDamage(float Damage, int Type, int Damager){
		GetComponent<AIManager>().TriggerAttacked(Damager);
		string Ending = string.Empty;
		if(Type == 0){
			if(UnityEngine.Random.Range(0f,1f)<EvadeChance){
				Damage = 0;
			}
			if(UnityEngine.Random.Range(0f,1f)<_gameFrame.players[Damager].GetComponent<GameBodyVars>().CritChance){
				Damage *= 2f;
				Ending = "!";
			}
		}
		Damage = Mathf.Floor(Damage);
		if(Damage == 0){
			Ending = "Miss!";
		}else{
			Ending = Damage.ToString()+Ending;
		}
		GetComponent<NetworkView>().RPC("CreateTextBubble",RPCMode.All,Ending);
		LastHit = Damager;
		if(!_gameFrame.players[Damager].GetComponent<GameBodyVars>().Creep){
			LastHitHero = Damager;
		}
		health -= Damage;
	}
}
