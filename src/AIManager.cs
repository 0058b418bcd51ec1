/*
 * Server-only behaviour for a bot that guards a home point (DefPosition), fights enemies near it
 * and walks back when they lead it too far away. Awake disables the component on clients, so
 * FixedUpdate and AIupdate run only on the server. Start launches LocTick, which keeps moving the
 * idle spot RealDefPosition around DefPosition. Each physics step AIupdate picks a target, either
 * the nearest enemy or the stored aggressor Aggr set by TriggerAttacked. It then drives skill slot
 * 0 through SkillVars.Repeat/AgrID and sends walk orders to ObjectMovingRules.GoTo. The onBase
 * flag splits the work into fighting at home and walking back.
 */
using System.Collections;
using UnityEngine;

public class AIManager : MonoBehaviour
{
    //Input Stats
    public bool AIon;

    //Component Initialization
    private defaultBodyVars _player;
    /// <summary>
    /// Looked up but not used by any method here.
    /// </summary>
    private NetWorkSyncher _network;
    private GameFrame _gameFrame;
    private GameBodyVars _gamePlayer;

    //Supportive
    [SerializeField] private bool FocusingTarget;
    [SerializeField] private int FocusingTargetID;

    private SkillManager Skills;
    /// <summary>
    /// Last point sent to GoTo; compared with RealDefPosition so the walk order is only re-sent
    /// when the idle spot has moved.
    /// </summary>
    private float x_go;
    private float y_go;
    /// <summary>
    /// True while the bot is at home and may fight; false while it walks back, during which it
    /// ignores all targets.
    /// </summary>
    private bool onBase = true;




    //Mode N0: Defenive
    //Bot is runs to his defence position and stays there
    //It chaces his aggroer (creep or player) only in it's radius
    //This mode is also for boss mobs

    public int AIMode;
    public Vector3 DefPosition;
    public Vector3 RealDefPosition;
    public float ProtectRange;
    public float DefRange = 1;
    public float ChaseRange = 2;
    [SerializeField] private bool going;
    private bool goingToBase;
    [SerializeField] private float min = -1;
    /// <summary>
    /// Serialized but never read or written by the methods here.
    /// </summary>
    [SerializeField] private int minID = -1;
    [SerializeField] private int Aggr = -1;





    private void Awake()
    {
        Skills = transform.GetComponent<SkillManager>();
        _gameFrame = GameObject.Find("GM").GetComponent<GameFrame>();
        _network = GameObject.Find("GM").GetComponent<NetWorkSyncher>();
        _player = transform.GetComponent<defaultBodyVars>();
        _gamePlayer = transform.GetComponent<GameBodyVars>();
        // Stops all Unity callbacks on clients, so only the server decides what bots do.
        if (!Network.isServer)
            enabled = false;
    }

    private void Start()
    {
        if (Network.isServer)
        {
            SetNewLocation();
        }
    }

    private void FixedUpdate()
    {
        AIupdate();
    }

    public void TriggerAttacked(int by)
    {
        Aggr = by;
    }

    private void SetNewLocation()
    {
        // AIon is read once here, so a spawner must set it before Start runs; GameDotaManager sets
        // it right after Network.Instantiate, before the first frame.
        if (AIon)
        {
            StartCoroutine(LocTick());
        }
    }

    IEnumerator LocTick()
    {
        // The int overload of Random.Range excludes the max, so the wait is 2 or 3 seconds.
        yield return new WaitForSeconds(Random.Range(2, 4));
        // Picks a point in a square of side ProtectRange centred on DefPosition, with z forced to
        // 0; with ProtectRange 4, x falls in DefPosition.x ± 2.
        RealDefPosition = new Vector3(DefPosition.x + Random.Range(ProtectRange * -0.5f, ProtectRange * 0.5f),
           DefPosition.y + Random.Range(ProtectRange * -0.5f, ProtectRange * 0.5f), 0);
        // Restarts itself, so a new idle spot is picked every 2–3 seconds for the whole life of
        // the object.
        StartCoroutine(LocTick());
    }

    /// <summary>
    /// Skips empty slots, allies and dead bodies. r shrinks to each closer hit, so the nearest
    /// enemy within the starting radius wins. On an exact tie the later index wins, because the
    /// test is &lt;=. Returns -1 when nothing is in range.
    /// </summary>
    private int FindClosestTarget(float r)
    {
        int closest = -1;
        for (int i = 0; i < _gameFrame.players.Length; i++)
        {
            GameObject p = _gameFrame.players[i];
            if (p == null || p.GetComponent<GameBodyVars>().Team == _gamePlayer.Team || p.GetComponent<GameBodyVars>().Dead)
                continue;
            float d = Utils.GetRange(p.transform.position, transform.position);
            if (d <= r)
            {
                r = d;
                closest = i;
            }
        }
        return closest;
    }

    private void AIupdate()
    {
        if (AIon)
        {
            // Searches twice the body's aggro range; for example, AggrRange 1.5 scans 3 units.
            int Target = FindClosestTarget(_gamePlayer.AggrRange * 2);
            int Closest = -1;
            if (Aggr > -1 && _gameFrame.players[Aggr] == null)
            {
                Aggr = -1;
            }
            // Keeps the aggressor only while it is alive and, in the xy plane, within
            // DefRange*ChaseRange of home. With the defaults 1 and 2 that is 2 units.
            if (Aggr > -1 && !_gameFrame.players[Aggr].GetComponent<GameBodyVars>().Dead && 
                Vector3.Distance(Vector3.Scale(_gameFrame.players[Aggr].transform.position, new Vector3(1, 1, 0)), Vector3.Scale(DefPosition, new Vector3(1, 1, 0)))
                < DefRange*ChaseRange)
            {
                Closest = Aggr;
            }
            if (onBase)
            {
                bool solo = false;
                // Any target makes the bot fight if the target stands close enough to home;
                // otherwise the bot leaves for its idle spot.
                if (Closest > -1 || Target > -1)
                {
                    FocusingTarget = false;
                    if (Target == -1)
                    {
                        Target = Closest;
                    }
                    if (Closest > -1)
                    {
                        solo = true;
                    }
                    // The leash is DefRange, or DefRange*ChaseRange when a valid aggressor exists.
                    // The distance is measured from home to Target, which is the nearest enemy
                    // when one was found rather than the aggressor.
                    if (Vector3.Distance(Vector3.Scale(_gameFrame.players[Target].transform.position, new Vector3(1, 1, 0)), Vector3.Scale(DefPosition, new Vector3(1, 1, 0)))
                        < DefRange * (solo ? ChaseRange : 1))
                    {
                        Skills._scriptSkills[0].GetComponent<SkillVars>().Repeat = true;
                        Skills._scriptSkills[0].GetComponent<SkillVars>().AgrID = Target;
                    }
                    else if (!FocusingTarget)
                    {
                        FocusingTarget = true;
                        Skills._scriptSkills[0].GetComponent<SkillVars>().Repeat = false;
                        Skills._scriptSkills[0].GetComponent<SkillVars>().AgrID = -1;
                        onBase = false;
                        Aggr = -1;
                        x_go = RealDefPosition.x;
                        y_go = RealDefPosition.y;
                        // Walking away gives up the fight: skill 0 stops repeating, Aggr is
                        // forgotten, and onBase stays false until the bot is back near home.
                        GetComponent<ObjectMovingRules>().GoTo(x_go, y_go);
                    }
                }
                else if (!FocusingTarget || new Vector2(x_go, y_go) != new Vector2(RealDefPosition.x, RealDefPosition.y))
                {
                    Skills._scriptSkills[0].GetComponent<SkillVars>().Repeat = false;
                    FocusingTarget = true;
                    Skills._scriptSkills[0].GetComponent<SkillVars>().AgrID = -1;
                    x_go = RealDefPosition.x;
                    y_go = RealDefPosition.y;
                    GetComponent<ObjectMovingRules>().GoTo(x_go, y_go);
                    Aggr = -1;
                }
            }
            else
            {
                // Home is reached at half of DefRange (0.5 units with the default). Only then are
                // targets considered again.
                if (Utils.GetRange(transform.position, DefPosition) < DefRange / 2)
                {
                    onBase = true;                   
                }
            }
        }
    }
}
