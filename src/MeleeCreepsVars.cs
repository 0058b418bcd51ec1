/*
 * Gives a melee creep fixed base stats on its GameBodyVars in Awake, so they are set before any
 * Start reads them. Every per-level growth value is zero, so the stats never scale.
 */
using UnityEngine;

public class MeleeCreepsVars : MonoBehaviour 
{

    private GameBodyVars _vars;

	public MeleeCreepsVars() 
	{
	}

    void Awake()
    {
        _vars = gameObject.GetComponent<GameBodyVars>(); 
        _vars._maxhealth = 220;
        _vars._maxmana = 100;
        _vars.expperlevel = 0;
        _vars.mpperlevel = 0f;
        _vars._mpregen = 1;
        _vars.mpregenperlevel = 0f;
        _vars.hpperlevel = 0;
        _vars._healthregen = 1;
        _vars.healthregenperlevel = 0f;
        _vars._attackdamage = 15;
        _vars._attackspeed = 30;
        _vars.attackspeedperlevel = 0;
        _vars.attackdamageperlevel = 0;
        _vars.range = 50f;
        _vars.Ranged = false;
        _vars._exp = 65;
        _vars.GoldValue = 0;
        _vars.StartOff = new Vector3(0.48f, 0.48f);
        _vars.hpbarYoff = 0.05f;
        _vars.MoveSpeed = 0.7f;
        _vars.Goldperlevel = 0;
        _vars.RangedSprite = 1;
        _vars.IsTower = false;
        _vars.size = 20;
        _vars.herotype = -1;
    }
}
