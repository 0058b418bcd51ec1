/*
 * Holds inspector-tunable unit stats and copies all of them into the GameBodyVars on the same
 * object during Awake. The serialized values set in the inspector replace these field defaults.
 */
using UnityEngine;

public class UnitStats : MonoBehaviour {
	GameBodyVars _vars;
	[SerializeField]int str_ = 13;
	[SerializeField]float strperlvl = 1.5f;
	[SerializeField]int agi_ = 22;
	[SerializeField]float agispeed = 0.1f;
	[SerializeField]float agiperlvl = 1.3f;
	[SerializeField]int _int_ = 11;
	[SerializeField]float intperlvl = 2.5f;
	[SerializeField]int herotype = 3;
	[SerializeField]int _maxhealth = 220;
	[SerializeField]int _maxmana = 100;
	[SerializeField]int expperlevel = 0;
	[SerializeField]int mpperlevel;
	[SerializeField]float _mpregen = 1.0f;
	[SerializeField]float mpregenperlevel;
	[SerializeField]int hpperlevel;
	[SerializeField]float _healthregen = 1.0f;
	[SerializeField]float healthregenperlevel = 0.0f;
	[SerializeField]int _attackdamage = 15;
	[SerializeField]float _attackspeed = 30;
	[SerializeField]float attackspeedperlevel;
	[SerializeField]float attackdamageperlevel;
	[SerializeField]int range = 50;
	[SerializeField]bool Ranged = false;
	[SerializeField]int _exp = 65;
	[SerializeField]int GoldValue;
	[SerializeField]int Goldperlevel;
	/// <summary>
	/// The two-argument constructor leaves z at 0.
	/// </summary>
	[SerializeField]Vector3 StartOff = new Vector3 (0.48f, 0.48f);
	[SerializeField]float hpbarYoff = 0.05f;
	[SerializeField]float MoveSpeed = 0.7f;
	[SerializeField]int RangedSprite = 1;
	[SerializeField]bool IsTower;
	[SerializeField]int size = 20;


	/// <summary>
	/// Awake runs before any Start, so components reading GameBodyVars in Start see these values.
	/// Unity does not guarantee Awake order between components, so a reader in Awake might not.
	/// </summary>
	void Awake () {
		_vars = gameObject.GetComponent<GameBodyVars>();
		_vars.str_ = str_;
		_vars.strperlvl = strperlvl;
		_vars.agi_ = agi_;
		_vars.agispeed = agispeed;
		_vars.agiperlvl = agiperlvl;
		_vars._int_ = _int_;
		_vars.intperlvl = intperlvl;
		_vars.herotype = herotype;
		_vars._maxhealth = _maxhealth;
		_vars._maxmana = _maxmana;
		_vars.expperlevel = expperlevel;
		_vars.mpperlevel = mpperlevel;
		_vars._mpregen = _mpregen;
		_vars.mpregenperlevel = mpregenperlevel;
		_vars.hpperlevel = hpperlevel;
		_vars._healthregen = _healthregen;
		_vars.healthregenperlevel = healthregenperlevel;
		// The int fields are widened to whatever types GameBodyVars declares.
		_vars._attackdamage = _attackdamage;
		_vars._attackspeed = _attackspeed;
		_vars.attackspeedperlevel = attackspeedperlevel;
		_vars.attackdamageperlevel = attackdamageperlevel;
		_vars.range = range;
		_vars.Ranged = Ranged;
		_vars._exp = _exp;
		_vars.GoldValue = GoldValue;
		_vars.StartOff = StartOff;
		_vars.hpbarYoff = hpbarYoff;
		// Unlike TowerVars, this sets MoveSpeed and leaves BasicSpeed untouched.
		_vars.MoveSpeed = MoveSpeed;
		_vars.Goldperlevel = Goldperlevel;
		_vars.RangedSprite = RangedSprite;
		_vars.IsTower = IsTower;
		_vars.size = size;
	}
}
