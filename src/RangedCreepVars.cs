/*
 * Awake overwrites the sibling GameBodyVars with fixed ranged-creep stats: 100 health and mana, 10
 * damage, range 270, 65 experience, no gold and no per-level growth. It requires a GameBodyVars on
 * the same object.
 */
using UnityEngine;

public class RangedCreepVars : MonoBehaviour {

	GameBodyVars _vars;

	void Awake()
	{
		_vars = gameObject.GetComponent<GameBodyVars>();
		_vars._maxhealth = 100;
		_vars._maxmana = 100;
		_vars.expperlevel = 0;
		_vars.mpperlevel = 0;
		_vars._mpregen = 0;
		_vars.mpregenperlevel = 0;
		_vars.hpperlevel = 0;
		_vars._healthregen = 1;
		_vars.healthregenperlevel = 0;
		_vars._attackdamage = 10;
		_vars._attackspeed =25; 
		_vars.attackspeedperlevel = 0;
		_vars.attackdamageperlevel = 0;
		_vars.range = 270;
		_vars.Ranged = true;
		_vars._exp = 65;
		_vars.GoldValue = 0;
		_vars.StartOff = new Vector3 (0.48f, 0.48f);
		_vars.hpbarYoff = 0.05f;
		_vars.MoveSpeed = 0.70f;
		_vars.Goldperlevel = 0;
		_vars.RangedSprite = 1;
		_vars.IsTower = false;
		_vars.size = 20;
		_vars.herotype = -1;
	}
}
