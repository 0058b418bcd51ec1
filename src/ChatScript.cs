/*
 * Chat box that appends incoming lines, trims the oldest once the text passes 3000 characters, and
 * sends the player's own lines to the server by RPC. The static TalkChat holds the last instance
 * to start, so AddToChat routes there, and type 1 lines go to the ChatScript on Test. SendText
 * toggles between entering typing mode and submitting, with a counter drained by CTick limiting
 * the sending rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatScript : MonoBehaviour {

    public static ChatScript TalkChat;

    public Text TheChatText;
    [SerializeField]
    public int ChatType;

    public Scrollbar Bar;
    public InputField InputText;

    /// <summary>
    /// Goes up by one per submitted line and down by one every 0.1 s in CTick, never below 0.
    /// </summary>
    private int msgCount = 0;

    public GameObject Test;

    private bool active = false;

    public bool toChange = false;

    public string RememberNick = string.Empty;

    // Use this for initialization
    void Start()
    {
        TalkChat = this;
        InvokeRepeating("CTick", 1, 0.1f);
    }


    private void CTick()
    {
        msgCount--;
        if (msgCount < 0)
        {
            msgCount = 0;
        }
    }

    public static void AddToChat(string msg, int ChatType)
    {
        TalkChat._AddToChat(msg, ChatType);
    }

    public void Changed()
    {
        // toChange is set when a line arrived while the bar was at 0, so the view is put back to
        // 0.
        if (toChange)
        {
            Bar.value = 0;
        }
        toChange = false;
    }

    void Update()
    {
        // Any value up to 0.1 is snapped to 0, passing through 0.1 first so that it counts as a
        // change even when the bar is already at 0.
        if (Bar != null && Bar.value <= 0.1f)
        {
            Bar.value = 0.1f;
            Bar.value = 0;
        }
    }

    public void _AddToChat(string msg, int _type)
    {
        Debug.Log("We added");
        if (_type == 0)
        {
            if (Bar.value == 0)
            {
                toChange = true;
            }
            TheChatText.text = TheChatText.text + System.Environment.NewLine + msg;
        }
        else if (_type == 2) //ADMIN COMMAND
        {
            if (Bar.value == 0)
            {
                toChange = true;
            }
            TheChatText.text = TheChatText.text + System.Environment.NewLine + "<color=magenta>" + msg + "</color>";
        }

        if (_type == 0 || _type == 2)
        {
            //and remove
            if (TheChatText.text.Length > 3000)
            {
                if (Bar.value == 0)
                {
                    toChange = true;
                }
                // Cuts off the oldest line, through the first character of the first newline.
                TheChatText.text = TheChatText.text.Substring(TheChatText.text.IndexOf((System.Environment.NewLine)) + 1);
            }
        }
        // Type 1 lines go to the ChatScript on Test, with their first two characters removed.
        if (_type == 1)
        {
            if (Test.GetComponent<ChatScript>().Bar.value == 0)
            {
                Test.GetComponent<ChatScript>().toChange = true;
            }
            Test.GetComponent<ChatScript>().TheChatText.text = Test.GetComponent<ChatScript>().TheChatText.text + System.Environment.NewLine + msg.Remove(0, 2);
            if (Test.GetComponent<ChatScript>().TheChatText.text.Length > 3000)
            {
                if (Test.GetComponent<ChatScript>().Bar.value == 0)
                {
                    Test.GetComponent<ChatScript>().toChange = true;
                }
                Test.GetComponent<ChatScript>().TheChatText.text = Test.GetComponent<ChatScript>().TheChatText.text.Substring(Test.GetComponent<ChatScript>().TheChatText.text.IndexOf((System.Environment.NewLine)) + 1);
            }
        }

    }

    public void DE_Activate()
    {
        // Ignored while Return is held, so only SendText ends typing on that key.
        if (!Input.GetKey(KeyCode.Return))
        {
            active = false;
            MMOControls.current.Typing = false;
        }
    }

    bool FilterChecker(string s)
    {
        bool isBad = false;

        // Flags lines that contain any of these closing rich-text tags or the listed word.
        if (s.Contains("</color>") || s.Contains("</size>") || s.Contains("</i>") || s.Contains("</b>") || s.Contains("4chan"))
        {
            isBad = true;
        }

        return isBad;
    }

    public void SendText()
    {
        if (!MMOControls.current.Typing) //start typing in chat
        {

            InputText.ActivateInputField();
            InputText.Select();
            active = true;
            InputText.MoveTextEnd(false);
            MMOControls.current.Typing = true;

        }
        else //done typing
        {

            if (InputText.text != string.Empty)
            {

                // A line that starts with a quote and contains a space stores the text after the
                // quote, of length up to the first space's index; '"bob hi' gives "bob " with its
                // space.
                if (InputText.text[0] == '"' && InputText.text.IndexOf(' ') > 0)
                {
                    RememberNick = InputText.text.Substring(1, InputText.text.IndexOf(' '));
                }

                msgCount++;

                // Up to three quick lines pass; a fourth makes the counter 4, is dropped, and
                // raises it to 14, so the next line is accepted only after 12 ticks (1.2 s) bring
                // it to 2.
                if (msgCount <= 3 && !FilterChecker(InputText.text))
                {
                    NetWorkSyncher.main.GetComponent<NetworkView>().RPC("SendChatMessage", RPCMode.Server, InputText.text);
                    InputText.ActivateInputField();
                    InputText.Select();
                    InputText.text = string.Empty;
                }
                else
                {
                    msgCount += 10;
                    InputText.ActivateInputField();
                    InputText.Select();
                    InputText.text = string.Empty;
                    AddToChat("  Too many messages or undesirable words, relax for " + msgCount + " seconds", 1);
                }

            }
            else
            {
                // Submitting an empty line just leaves typing mode.
                MMOControls.current.Typing = false;
                active = false;
            }


        }
    }



}
