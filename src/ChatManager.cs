/*
 * Draws a chat log and input field with the immediate-mode GUI and sends typed messages over
 * Unity's legacy networking. Pressing Enter sends AddChatText as an RPC to every peer with the
 * local player's ID. Each receiver looks up the display name itself, adds the line to the log and
 * attaches a ChatBubble over that player. Both the drawing and the receiving do nothing while
 * Controls.ID is negative. Awake needs scene objects named "GM" and "_controls".
 */
using System.Linq;
using UnityEngine;

public class ChatManager : MonoBehaviour {

    [SerializeField]
    GUISkin _skin;
    Controls _control;
    GameFrame _frame;
    private Vector2 scrollPosition;

    [SerializeField]
    GameObject ChatBubble;
    /// <summary>
    /// New lines go in front, so the log reads newest first.
    /// </summary>
    string AllChatText = "All Chat!";
    string TeamChatText = "Team Chat!";
    string currentTyping = string.Empty;
    /// <summary>
    /// 0 shows AllChatText and 1 shows TeamChatText.
    /// </summary>
    int mode = 0;

    [RPC]
    public void AddChatText(int id,string name,string text)
    {
        if (_control.ID >= 0)
        {
            // Rejects a null text, or an id that is out of range or points to an empty player
            // slot, before any lookup into players.
            if (text == null || id < 0 || id >= _frame.players.Count() || _frame.players[id] == null)
            {
                return;
            }
            // The received name is replaced by the receiver's own ShowName for that player, so the
            // sender's name argument is not what is shown.
            name = _frame.players[id].GetComponent<defaultBodyVars>().ShowName;
            AllChatText =name+": "+ text + "\n" + AllChatText;
            GameObject g=Instantiate(ChatBubble);
            g.GetComponent<ChatBubbleManager>().SetupBubble(text,_frame.players[id]);
            // The bubble is parented to the player, so it follows them. It sits 1 + hpbarYoff
            // above the player's origin.
            g.transform.parent = _frame.players[id].transform;
            g.transform.localPosition = new Vector3(0, 1 + _frame.players[id].GetComponent<GameBodyVars>().hpbarYoff,0);

        }
    }

	void Awake () {

        _frame = GameObject.Find("GM").GetComponent<GameFrame>();
        _control = GameObject.Find("_controls").GetComponent<Controls>();
    }

    
    void OnGUI()
    {
        Event g = Event.current;
        if (_control.ID >= 0)
        {

            
                if (mode == 0)
                {
                    GUILayout.TextArea(AllChatText, GUILayout.Width(Camera.main.pixelWidth / 5), GUILayout.Height(Camera.main.pixelHeight / 2));

                }
                else
                {
                    GUILayout.TextArea(TeamChatText, GUILayout.Width(Camera.main.pixelWidth / 5), GUILayout.Height(Camera.main.pixelHeight / 2));

                }

                

                // The field takes at most 100 characters.
                currentTyping = GUI.TextField(new Rect(0, (Camera.main.pixelHeight / 2), (Camera.main.pixelWidth / 5), 20), currentTyping, 100);
                if (GUI.Button(new Rect(0, (Camera.main.pixelHeight / 2) + 20, (Camera.main.pixelWidth / 10), 20), "All chat"))
                {
                    mode = 0;
                }

                if (GUI.Button(new Rect((Camera.main.pixelWidth / 10), (Camera.main.pixelHeight / 2) + 20, (Camera.main.pixelWidth / 10), 20), "Team chat"))
                {
                    mode = 1;
                }
                // OnGUI runs for several events per frame and keyCode is checked on every event.
                // Clearing currentTyping after sending makes later events for the same press find
                // it empty.
                if (g.keyCode == KeyCode.Return || g.keyCode == KeyCode.KeypadEnter)
                {
                    if (currentTyping != string.Empty)
                    {
                        // RPCMode.All includes the sender, so its own log and bubble come through
                        // AddChatText like everyone else's.
                        GetComponent<NetworkView>().RPC("AddChatText", RPCMode.All, _control.ID, _frame.players[_control.ID].GetComponent<defaultBodyVars>().ShowName, currentTyping);
                        currentTyping = string.Empty;
                    }
                }
            
           
       
        }

       
    }
}
