/*
 * Spawns waves of networked creeps on the server. Start schedules SpawnCreeps every 30 seconds,
 * beginning at once. Each wave creates one melee and one ranged creep for each of teams 1 and 0,
 * offset around that team's spawn point. SpawnOneCreep picks the prefab by type and the spawn
 * point by team. It then marks the result as an AI-driven creep and registers it with GameFrame
 * for an ID. Clients also run the timer, but do nothing when it fires.
 */
using UnityEngine;

public class GameDotaManager : MonoBehaviour 
{
    //melee, Radiant
    [SerializeField]
    private Transform RadiantMeleeCreep;
    //ranged, Radiant
    [SerializeField]
    private Transform RadiantRadiantCreep;





    //melee, Dire
    [SerializeField]
    private Transform DireMeleeCreep;
    //ranged, Dire
    [SerializeField]
    private Transform DireRangedCreep;


    private GameFrame _gameFrame;

	public GameDotaManager() 
	{
	}

    void Awake()
    {
        _gameFrame = GameObject.Find("GM").GetComponent<GameFrame>();
    }

    void Start()
    {
        InvokeRepeating("SpawnCreeps", 0, 30);
    }

    private void SpawnCreeps()
    {
        if (Network.isServer)
        {
            // Team 1 gets types 0 and 1 at ±0.5 x and +0.2 y. Team 0 gets types 2 and 3 at −0.5 x
            // and −0.2 y, so each wave has four creeps.
            SpawnOneCreep(1, 0.5f, 0f, 0);
            SpawnOneCreep(0, -0.5f, 0f, 2);
            SpawnOneCreep(1, 0f, 0.2f, 1);
            SpawnOneCreep(0, 0f, -0.2f, 3);
        }
    }

    private void SpawnOneCreep(int Team, float Xoffset, float Yoffset, int type)
    {
        Transform GoCreep = null;
        if (type == 0) //radiant melee
        {
            if (Team == 1)
            {
                GoCreep = Network.Instantiate(RadiantMeleeCreep, _gameFrame.RadiantSpawn + new Vector3(Xoffset, Yoffset, 0),
                     transform.rotation, 0) as Transform;
            }
            else
            {
                GoCreep = Network.Instantiate(RadiantMeleeCreep, _gameFrame.DireSpawn + new Vector3(Xoffset, Yoffset, 0),
                     transform.rotation, 0) as Transform;
            }
        }
        if (type == 1) //radiant ranged
        {
            if(Team == 1)
            {
                GoCreep = Network.Instantiate(RadiantRadiantCreep, _gameFrame.RadiantSpawn + new Vector3(Xoffset, Yoffset, 0),
                     transform.rotation, 0) as Transform;
            }
            else
            {
                GoCreep = Network.Instantiate(RadiantRadiantCreep, _gameFrame.DireSpawn + new Vector3(Xoffset, Yoffset, 0),
                     transform.rotation, 0) as Transform;
            }
        }
        if (type == 2) //dire melee
        {
            if (Team == 1)
            {
                GoCreep = Network.Instantiate(DireMeleeCreep, _gameFrame.RadiantSpawn + new Vector3(Xoffset, Yoffset, 0),
                     transform.rotation, 0) as Transform;
            }
            else
            {
                GoCreep = Network.Instantiate(DireMeleeCreep, _gameFrame.DireSpawn + new Vector3(Xoffset, Yoffset, 0),
                     transform.rotation, 0) as Transform;
            }
        }
        if (type == 3) //dire ranged
        {
            if (Team == 1)
            {
                GoCreep = Network.Instantiate(DireRangedCreep, _gameFrame.RadiantSpawn + new Vector3(Xoffset, Yoffset, 0),
                     transform.rotation, 0) as Transform;
            }
            else
            {
                GoCreep = Network.Instantiate(DireRangedCreep, _gameFrame.DireSpawn + new Vector3(Xoffset, Yoffset, 0),
                     transform.rotation, 0) as Transform;
            }
        }
        // The int Random.Range excludes its max, so each creep is shifted by −1, 0 or 1 on y.
        GoCreep.transform.position += new Vector3(0, Random.Range(-1, 2), 0);
        GoCreep.GetComponent<GameBodyVars>().Team = Team;
        GoCreep.GetComponent<GameBodyVars>().Creep = true;
        GoCreep.GetComponent<GameBodyVars>().firstSpawn = true;
        // Set in the frame the creep is created, so its AIManager.Start sees AIon true and starts
        // roaming.
        GoCreep.GetComponent<AIManager>().AIon = true;
        // Registers the creep with GameFrame.GiveID.
        _gameFrame.GiveID(GoCreep.gameObject);
    }
}
