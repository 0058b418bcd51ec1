/*
 * Fills the GameBodyVars on the same object with one hero's fixed starting stats and per-level
 * growth in Awake, which runs before any Start, so scripts that read these stats from Start onward
 * see them already set.
 */
using UnityEngine;

public class LunaVars : MonoBehaviour
{
    GameBodyVars _vars;
    void Awake()
    {
        _vars = gameObject.GetComponent<GameBodyVars>();

        _vars.str_ = 13;
        _vars.strperlvl = 1.5f;
        _vars.agi_ = 22;
        _vars.agispeed = 0.1f;
        _vars.agiperlvl = 1.3f;
        _vars._int_ = 11;
        _vars.intperlvl = 2.5f;

        _vars.herotype = 3;
        _vars._maxhealth = 300;
        _vars._maxmana = 100;
        _vars.expperlevel = 15;
        _vars.mpperlevel = 10;
        _vars._mpregen = 1;
        _vars.mpregenperlevel = 0.0f;
        _vars.hpperlevel = 1;
        _vars._healthregen = 0.1f;
        _vars.healthregenperlevel = 0.1f;
        _vars._attackdamage = 30;
        _vars._attackspeed = 30;
        _vars.attackspeedperlevel = 0f;
        _vars.attackdamageperlevel = 1;

        _vars.range = 300;
        _vars.Ranged = true;

        _vars._exp = 40;
        // A zero StartOff means SlowingProjScript spawns this hero's projectiles exactly at the
        // animation child's position, with no side-mirrored offset.
        _vars.StartOff = Vector3.zero;
        _vars.GoldValue = 300;
        _vars.hpbarYoff = 0.5f;
        _vars.Goldperlevel = 0;

        _vars.RangedSprite = 1f;
        _vars.IsTower = false;

        _vars.size = 30;
        _vars.BasicSpeed = 3f;

        _vars.herotype = 1;
    }
}
