/*
 * Handles the local player's input. _initialize must run first: it hides the "Hider" renderer,
 * caches the components of _frame.players[ID], parents the main camera to that player and sets
 * both control flags. While inControl is set, Update raycasts from the mouse to send enter, over,
 * down, up and exit messages to colliders. It also turns clicks and keys into NetWorkSyncher
 * requests: RPCs to the server on a client and direct calls on the server. Movement, character
 * changes, skills, level-ups and server-only debug keys all use this path.
 */
using UnityEngine;



public class Controls : MonoBehaviour {

	/// <summary>
	/// _S is the object spawned at the cursor while K is held.
	/// </summary>
	[SerializeField]GameObject Player,_S;
	
	public int AmountOfUsingSkills;

	/// <summary>
	/// Records whether the previous frame's ray hit a collider, so enter and exit are sent only on
	/// a change.
	/// </summary>
	public enum HoverState { 
        HOVER, 
        NONE
    }
    public HoverState hover_state = HoverState.NONE;


    PlayerVariables playerVars;
	defaultBodyVars bodyVars;
	Transform _hitbox;
	GameBodyVars _game;
	ObjectMovingRules MovingScript;
    SkillManager Skills;
    NetWorkSyncher _synch;
    GameFrame _frame;

    /// <summary>
    /// Set only when the ray goes from hitting nothing to hitting something, so moving straight
    /// from one collider onto another keeps the first one here.
    /// </summary>
    public GameObject hoveredGO;
    /// <summary>
    /// Index of the local player in _frame.players. Every request to the server sends it.
    /// </summary>
    public int ID;
    public int ChosenID=-1;
    public int currentSpell=-1;
    public bool inControl;
    public void _initialize()
    {
        GameObject.Find("Hider").transform.GetComponent<Renderer>().enabled=false;
        // Setting parent keeps the world position, so the camera stays at (0,0,-20) and from then
        // on moves with the player.
        Camera.main.transform.position = new Vector3(0, 0, -20);
		_synch=GameObject.Find("GM").GetComponent<NetWorkSyncher>();
		_frame=GameObject.Find("GM").GetComponent<GameFrame>();
        
		_game =_frame.players[ID].GetComponent<GameBodyVars>();
        _hitbox=_frame.players[ID].transform.Find("FullBlackCircle");
        playerVars = _frame.players[ID].GetComponent<PlayerVariables>();
        bodyVars=_frame.players[ID].GetComponent<defaultBodyVars>();
        MovingScript = _frame.players[ID].GetComponent<ObjectMovingRules>();
        Skills=_frame.players[ID].GetComponent<SkillManager>();
        inControl = true;
        // Update checks both flags: inControl for hover and input handling, and
        // playerVars._inControl for the action keys.
        playerVars._inControl = true;
        Camera.main.transform.parent = _frame.players[ID].transform;

    }


    void Awake()
    {


        
    }

    // MONOBEHAV UPDATE 
    void Update()
    {
        //find a mouse hover object
        if (inControl)
        {
            RaycastHit hit;
            hit = new RaycastHit();
            // Uses the main camera, so hovering works only through the camera tagged MainCamera.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);  

            if (Physics.Raycast(ray, out hit))
            {
                // OnMouseEnter is sent only on the frame hovering begins.
                if (hover_state == HoverState.NONE)
                {
                    hit.collider.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
                    hoveredGO = hit.collider.gameObject;
                }

                hover_state = HoverState.HOVER;
            }
            else
            {
                // The second check also catches a hoveredGO that has been destroyed since it was
                // first hovered.
                if (hover_state == HoverState.HOVER && hoveredGO != null && !hoveredGO.Equals(null))
                {
                    hoveredGO.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);

                }

                hover_state = HoverState.NONE;

            }

            if (hover_state == HoverState.HOVER && hoveredGO != null && !hoveredGO.Equals(null))
            {
                // Over, down and up messages go to the collider hit this frame, which can differ
                // from hoveredGO.
                hit.collider.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
                if (Input.GetMouseButtonDown(0))
                {
                    hit.collider.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);

                }
                if (Input.GetMouseButtonUp(0))
                {
                    hit.collider.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);

                }

            }


            if (playerVars._inControl)
            {
                // A left click with a chosen target above -1 asks for a character change. The
                // server calls RequestCharChange directly, and a client sends it as an RPC.
                if (Input.GetMouseButtonDown(0)&&MMOControls.current.ChosenID>-1)
                {
                    if (Network.isClient)
                    {
                    
                            _synch.GetComponent<NetworkView>().RPC("RequestCharChange",RPCMode.Server,ID,MMOControls.current.ChosenID);
                        
                    }
                    else
                    {
						_synch.RequestCharChange(ID,MMOControls.current.ChosenID);
                        
                    }
                    

                }

            if (Input.GetKey(KeyCode.K))
            {
                float mX = Input.mousePosition.x;
                float mY = Input.mousePosition.y;
                // GetKey fires every frame the key is held, so holding K spawns one _S per frame
                // at the cursor's world x and y, with z at 0.
                Instantiate(_S, new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(mX, mY, 0)).x, Camera.main.ScreenToWorldPoint(new Vector3(mX, mY, 0)).y), transform.rotation);
            }

            if (Input.GetMouseButtonDown(1))
            {
                float mX = Input.mousePosition.x;
                float mY = Input.mousePosition.y;

                // Converting to Vector2 keeps only x and y. The server gets the target together
                // with the player's current position and ID.
                Vector2 v = Camera.main.ScreenToWorldPoint(new Vector3(mX, mY, 0));
                _synch.GetComponent<NetworkView>().RPC("NetWorkSendMove", RPCMode.Server, v.x, v.y, _frame.players[ID].transform.position, ID);
            }
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                  if (Network.isClient)
                  {
                      // Escape asks for a change to -1, the same value that means no chosen
                      // target.
                      _synch.GetComponent<NetworkView>().RPC("RequestCharChange",RPCMode.Server,ID,-1);
                  }
                  else
                  {
                      _synch.RequestCharChange(ID, -1);

                  }
                    
                }

                if (Input.GetKeyDown(KeyCode.S))
                {

					// The RPC is sent in every case. On the server, Clicked is also called
					// directly.
					_synch.GetComponent<NetworkView>().RPC("Clicked",RPCMode.Server,"S",ID);
					if (Network.isServer)
					{

						_synch.Clicked("S", ID);
					}


                }
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    // Q and W set a flag on skill slots 1 and 0 instead of sending a request.
                    Skills._scriptSkills[1].GetComponent<SkillVars>().triggeredClient = true;
              
                }
                if (Input.GetKeyDown(KeyCode.W))
                {
                    Skills._scriptSkills[0].GetComponent<SkillVars>().triggeredClient = true;

                }

                // Keys 1 to 4 request a level-up of skill 1 to 4, split between client and server
                // the same way as the other requests.
                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    if (Network.isServer)
                    {
                        _synch.RequestSkillLevelUp(ID, 1);
                    }
                    else
                    {
                        _synch.GetComponent<NetworkView>().RPC("RequestSkillLevelUp", RPCMode.Server, ID, 1);
                    }
                }

                if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    if (Network.isServer)
                    {
                        _synch.RequestSkillLevelUp(ID, 2);
                    }
                    else
                    {
                        _synch.GetComponent<NetworkView>().RPC("RequestSkillLevelUp", RPCMode.Server, ID, 2);
                    }
                }
                if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    if (Network.isServer)
                    {
                        _synch.RequestSkillLevelUp(ID, 3);
                    }
                    else
                    {
                        _synch.GetComponent<NetworkView>().RPC("RequestSkillLevelUp", RPCMode.Server, ID, 3);
                    }
                }
                if (Input.GetKeyDown(KeyCode.Alpha4))
                {
                    if (Network.isServer)
                    {
                        _synch.RequestSkillLevelUp(ID, 4);
                    }
                    else
                    {
                        _synch.GetComponent<NetworkView>().RPC("RequestSkillLevelUp", RPCMode.Server, ID, 4);
                    }
                }

                // Server-only debug keys: F1 logs stackAmount, and F2, F3 and F4 send
                // SetAttackSpeed with 30, 60 and 120 to all peers.
                if (Network.isServer)
                {
                  if (Input.GetKeyDown(KeyCode.F1))
                  {
                      Debug.Log(GameFrame.ThisGameFrame.stackAmount);

                  }



                  if (Input.GetKeyDown(KeyCode.F2))
                    {
                        _synch.GetComponent<NetworkView>().RPC("SetAttackSpeed", RPCMode.All, 30);
                    }
                    if (Input.GetKeyDown(KeyCode.F3))
                    {
                        _synch.GetComponent<NetworkView>().RPC("SetAttackSpeed", RPCMode.All, 60);
                    }
                    if (Input.GetKeyDown(KeyCode.F4))
                    {
                        _synch.GetComponent<NetworkView>().RPC("SetAttackSpeed", RPCMode.All, 120);
                    }
                }
            }
        }
    }

} 
