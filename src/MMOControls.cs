/*
 * Turns local input for the player at StaticNetInfo.id into RPCs sent through the NetworkView on
 * NetWorkSyncher.main. Start publishes the instance as current. Init must run once the player
 * exists: it attaches the main camera, starts SendEyes and fills the per-race skill table, and
 * until then Update ignores all input. Keys Q, W, E, R and G send their SkillUseList slot together
 * with the current target and the mouse world point. Chat keys work while typing; the letter keys
 * and the other guarded actions are skipped while Typing is set.
 */
using UnityEngine;

public class MMOControls : MonoBehaviour {
	/// <summary>
	/// Set in Start so other scripts can reach the active instance.
	/// </summary>
	public static MMOControls current;
	/// <summary>
	/// False until Init runs; Update checks it before reading any input.
	/// </summary>
	private bool inControl;
	private Transform OurPlayer;
	/// <summary>
	/// Changed through setTyping; while true, letter-key actions are skipped so the keystrokes go
	/// to chat.
	/// </summary>
	public  bool Typing;
	private void Start() {
		current=this;
	}
	public ChatScript chat;
    /// <summary>
    /// Sent with AWV on left click; while it is -1, left click sends nothing.
    /// </summary>
    public int ChosenID = -1;
    /// <summary>
    /// Spell id for each key slot: indices 0 to 4 map to Q, W, E, R and G. Slots that LoadSkills
    /// does not set stay at their initial 0.
    /// </summary>
    public int[] SkillUseList = new int[20];

	public void Init() {
		// Uses the local id to index GameFrame's player list, so that slot must already hold the
		// player.
		OurPlayer=GameFrame.ThisGameFrame.players[StaticNetInfo.id].transform;
		Camera.main.transform.parent = OurPlayer;
		// Parents the camera to the player at z -200 so that it follows the player.
		Camera.main.transform.localPosition = new Vector3(0,0,-200);
		inControl=true;
		// First call after 2 seconds, then one call every second.
		InvokeRepeating("SendEyes",2f,1f);
        LoadSkills();
	}

    void LoadSkills() {
        Debug.Log("WE ARE TESTING " + OurPlayer.GetComponent<CharacterColorManager>().Race);
        // Slot 0 is set for every race and the other slots depend on Race. For example, Race 2
        // fills only slots 1 and 2, so R and G then send 0; any race other than 1 to 3 leaves
        // slots 1 to 4 at 0.
        SkillUseList[0] = 1;
        if (OurPlayer.GetComponent<CharacterColorManager>().Race == 1) {
            SkillUseList[1] = 0;
            SkillUseList[2] = 5;
            SkillUseList[3] = 6;
            SkillUseList[4] = 10;
        }
        if (OurPlayer.GetComponent<CharacterColorManager>().Race == 2) {
            SkillUseList[1] = 4;
            SkillUseList[2] = 11;
        }
        if (OurPlayer.GetComponent<CharacterColorManager>().Race == 3) {
            SkillUseList[1] = 7;
            SkillUseList[2] = 8;
            SkillUseList[3] = 12;
        }
    }

	void SendEyes() {
		float mouseX = Input.mousePosition.x;
		float mouseY = Input.mousePosition.y;        
	    // The world point is cut to a Vector2, so only x and y are sent.
	    Vector2 mouse = Camera.main.ScreenToWorldPoint(new Vector3(mouseX, mouseY, 0));
		// RPCMode.All runs the call on every peer, including this one.
		NetWorkSyncher.main.GetComponent<NetworkView>().RPC("SendEyePos", RPCMode.All, 
                                                            mouse.x, mouse.y, 
                                                            StaticNetInfo.id);
	}

	public void setTyping(bool a) {
		Typing=a;
	}

	private void Update() {
		if (inControl) {
			// Return and Up arrow are checked before the Typing guard, so they work while chat has
			// focus.
			if (Input.GetKeyDown(KeyCode.Return)) {
				chat.SendText();
			}

			if (Input.GetKeyDown(KeyCode.UpArrow)) {
				// Prefills the chat line with a quote mark, the remembered nick and a space, then
				// puts the caret at the end.
				chat.InputText.text='\"'+chat.RememberNick+' ';
				chat.InputText.MoveTextEnd(false);
			}
			float mouseX = Input.mousePosition.x;
			float mouseY = Input.mousePosition.y;        
		    Vector2 mouse = Camera.main.ScreenToWorldPoint(new Vector3(mouseX, mouseY, 0));

            // The move request carries both the clicked point and the player's current position.
            if (Input.GetMouseButtonDown(1)) {
                NetWorkSyncher.main.GetComponent<NetworkView>().RPC("NetWorkSendMove", RPCMode.All, 
                                                                    mouse.x, mouse.y, 
                                                                    OurPlayer.transform.position, 
                                                                    StaticNetInfo.id);
            }
            // Only clients send AWV, and only while a selection exists.
            if (Input.GetMouseButtonDown(0) && ChosenID > -1) {
                if (Network.isClient)
        		    NetWorkSyncher.main.GetComponent<NetworkView>().RPC("AWV", RPCMode.All, 
        		                                  1, StaticNetInfo.id, ChosenID);
            }

      		// Sends -1 in the same argument that left click fills with ChosenID.
      		if (Input.GetKeyDown(KeyCode.Escape)) {
                if (Network.isClient)
    		        NetWorkSyncher.main.GetComponent<NetworkView>().RPC("AWV", RPCMode.All, 
    		                                  1, StaticNetInfo.id, -1);
            }

			if (!Typing) {
                if (Input.GetKeyDown(KeyCode.H)) {
                    if (Network.isClient)
                        NetWorkSyncher.main.GetComponent<NetworkView>().RPC("SPAWNPIDOR", RPCMode.All, 
                                                      new Vector3(mouse.x, mouse.y));
                }

                // Each spell key sends its own slot; Q always uses slot 0.
                if (Input.GetKeyDown(KeyCode.Q)) {
                    if (Network.isClient)
                        NetWorkSyncher.main.GetComponent<NetworkView>().RPC("ClientUseSpell", RPCMode.All, 
                                                      SkillUseList[0], 
                                                      OurPlayer.GetComponent<defaultBodyVars>().TargetID, 
                                                      new Vector3(mouse.x, mouse.y), StaticNetInfo.id);
                }

                if (Input.GetKeyDown(KeyCode.W) ) {
                    if (Network.isClient)
                        NetWorkSyncher.main.GetComponent<NetworkView>().RPC("ClientUseSpell", RPCMode.All, 
                                                      SkillUseList[1], 
                                                      OurPlayer.GetComponent<defaultBodyVars>().TargetID, 
                                                      new Vector3(mouse.x, mouse.y), StaticNetInfo.id);
                }

                if (Input.GetKeyDown(KeyCode.E) ) {
                    if (Network.isClient)
                        NetWorkSyncher.main.GetComponent<NetworkView>().RPC("ClientUseSpell", RPCMode.All, 
                                                      SkillUseList[2], 
                                                      OurPlayer.GetComponent<defaultBodyVars>().TargetID, 
                                                      new Vector3(mouse.x, mouse.y), 
                                                      StaticNetInfo.id);
                }

                if (Input.GetKeyDown(KeyCode.R)) {
                    if (Network.isClient)
                        NetWorkSyncher.main.GetComponent<NetworkView>().RPC("ClientUseSpell", RPCMode.All, 
                                                      SkillUseList[3], 
                                                      OurPlayer.GetComponent<defaultBodyVars>().TargetID, 
                                                      new Vector3(mouse.x, mouse.y), 
                                                      StaticNetInfo.id
                                                      );
                }

                if (Input.GetKeyDown(KeyCode.G)) {
                    if (Network.isClient)
                        NetWorkSyncher.main.GetComponent<NetworkView>().RPC("ClientUseSpell", RPCMode.All, 
                                                      SkillUseList[4], 
                                                      OurPlayer.GetComponent<defaultBodyVars>().TargetID, 
                                                      new Vector3(mouse.x, mouse.y), 
                                                      StaticNetInfo.id);
                }
	            // Emotion 10 can be sent only while the player is not paired.
	            if (OurPlayer.GetComponent<defaultBodyVars>().EmotionPartner==-1) {
					if (Input.GetKeyDown(KeyCode.D)) {
                        if (Network.isClient)
                            NetWorkSyncher.main.GetComponent<NetworkView>().RPC("ClientEmotion", RPCMode.All, 
                                                          10, 
                                                          StaticNetInfo.id);
	            	}
	            }
	            if (Input.GetKeyDown(KeyCode.S)) {
					// Stops the player by targeting its current spot locally and broadcasting the
					// same point; unlike the actions above, this one is not limited to clients.
					OurPlayer.GetComponent<ObjectMovingRules>().GoTo(OurPlayer.position.x, OurPlayer.position.y);
                	NetWorkSyncher.main.GetComponent<NetworkView>().RPC("NetWorkSendMove", RPCMode.All, 
                                                                    OurPlayer.position.x, OurPlayer.position.y, 
                                                                    OurPlayer.position, 
                                                                    StaticNetInfo.id);
            	}
                // Pair emotion 11 needs a valid target other than the local player.
                if (OurPlayer.GetComponent<defaultBodyVars>().TargetID!=StaticNetInfo.id && OurPlayer.GetComponent<defaultBodyVars>().TargetID>=0 ) {
                    if (Input.GetKeyDown(KeyCode.A)) {
                        if (Network.isClient)
                            NetWorkSyncher.main.GetComponent<NetworkView>().RPC("PairClientEmotion", RPCMode.All, 
                                                          11, OurPlayer.GetComponent<defaultBodyVars>().TargetID,
                                                          StaticNetInfo.id);
                    }
                    if (Input.GetKeyDown(KeyCode.P)) {

                    }
                }

            }
		}
	}

}
