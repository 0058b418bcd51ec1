/*
 * On Awake, overwrites the GameBodyVars on the same object with fixed tower stats. These are no
 * attributes, mana or regeneration, 2500 health, 120 damage and a ranged attack of 450. It also
 * flags the unit as a tower.
 */
using UnityEngine;

public class TowerVars : MonoBehaviour {
	private GameBodyVars _vars;

	void Awake () {
		// A GameBodyVars must be on this object, or the writes below throw.
		_vars = gameObject.GetComponent<GameBodyVars>();

        _vars.str_ = 0f;
        _vars.strperlvl = 0f;
        _vars.agi_ = 0f;
        _vars.agispeed = 0f;
        _vars.agiperlvl = 0f;
        _vars._int_ = 0f;
        _vars.intperlvl = 0f;
        _vars.herotype = 0;
        _vars._maxhealth = 2500f;
        _vars._maxmana = 0;

        _vars.expperlevel = 0f;
        _vars.mpperlevel = 0;
        _vars._mpregen = 0f;
        _vars.mpregenperlevel = 0f;

        _vars.hpperlevel = 0f;
        _vars._healthregen = 0f;
        _vars.healthregenperlevel = 0f;

        _vars._attackdamage = 120f;
        _vars._attackspeed = 40;
        _vars.attackspeedperlevel = 0f;
        _vars.attackdamageperlevel = 0f;
        _vars.range = 450f;
        _vars.Ranged = true;
        _vars._exp = 300;
        _vars.StartOff = Vector3.zero;
        _vars.GoldValue = 300;
        _vars.hpbarYoff = 2f;
        _vars.Goldperlevel = 0;
        _vars.RangedSprite = 1;
        _vars.IsTower = true;
        _vars.size = 50;

        // BasicSpeed is set here rather than MoveSpeed.
        _vars.BasicSpeed = 3f;
        _vars.herotype = 0;
    }
}
