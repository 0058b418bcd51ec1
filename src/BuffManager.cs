/*
 * Keeps one buff slot per icon index and recomputes both speed multipliers from scratch whenever a
 * slot changes; CharacterStats reads the multipliers every frame.
 */
using UnityEngine;

public class BuffManager
{
    public CharacterStats charstats;
    public float SpeedMult = 1;
    public float SpeedDebuffMult = 1;


    public int[,] Buffs;
    public BuffManager()
    {
        // Rows are icons 0 to 199, and other icons throw; the columns are duration, type and
        // level, and a duration above 0 marks the slot active.
        Buffs = new int[200, 3];
    }

    public void AddBuff(int type, int duration, int lvl, int icon)
    {
        Buffs[icon, 0] = duration;
        Buffs[icon, 1] = type;
        Buffs[icon, 2] = lvl;

        RefreshBuffs();
    }

    public void RemoveBuff(int icon)
    {
        Buffs[icon, 0] = 0;
        RefreshBuffs();
    }

    public void RefreshBuffs()
    {
        NullBuffs();

        for (int i = 0; i < Buffs.GetLength(0); i++)
        {
            if (Buffs[i, 0] > 0)
            {
                ApplyBuff(Buffs[i, 1], Buffs[i, 2]);
            }
        }

    }

    private void NullBuffs()
    {
        SpeedMult = 1;
        SpeedDebuffMult = 1;
    }

    private void ApplyBuff(int type, int lvl)
    {
        switch (type)
        {
            case 0: //status icon 0 -- increase speed
                // Stacks multiplicatively: levels 10 and 20 give 1.1 × 1.2 = 1.32.
                SpeedMult *= 1 + (lvl / 100.0f);
                break;
            case 100: //status icon 100 - decrease Speed
                // Level 30 gives 0.7.
                SpeedDebuffMult *= 1 - (lvl / 100.0f);
                break;
            default:
                break;

        }
    }

}
