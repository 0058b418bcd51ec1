/*
 * Each frame, combines the body's base speed with the buff multipliers into a running speed,
 * floors it at 0.5 and writes it back as the body's MaxSpeed.
 */
using UnityEngine;

public class CharacterStats : MonoBehaviour {
    
    //STATS
    public BuffManager buffs;
    public float  RunningSpeed = 2; //to be compared to basespeed

    // Use this for initialization
	void Start () {
        buffs = new BuffManager();
        buffs.charstats = this;
	
	}
	
	// Update is called once per frame
	void Update () {
        RefreshStats();
	}

    public void RefreshStats()
    {
        // For example, 2 × 1.32 × 0.7 × 1.2 while flying comes to about 2.22.
        RunningSpeed = GetComponent<defaultBodyVars>().defSpeed * buffs.SpeedMult * buffs.SpeedDebuffMult * (GetComponent<defaultBodyVars>().Flying?1.2f:1);
        if (RunningSpeed < 0.5f)
        {
            RunningSpeed = 0.5f;
        }
        GetComponent<defaultBodyVars>().MaxSpeed = RunningSpeed;
    }
    
}
