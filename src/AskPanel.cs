/*
 * Arena invite panel, shown by moving it back to its saved position and hidden by shifting it far
 * to the right; confirming sends an ArenaConfirm RPC with this player to the server.
 */
using UnityEngine;

public class AskPanel : MonoBehaviour {

    
    public Vector3 initVec;

	// Use this for initialization
	void Start () {
        // Saved before the first hide, since hiding offsets from this position.
        initVec = transform.localPosition;
        SetButton(false);
	}

    public void YesButton()
    {
        NetWorkSyncher.main.GetComponent<NetworkView>().RPC("ArenaConfirm", RPCMode.Server, Network.player);
        this.SetButton(false);
    }

    public void noButton()
    {
        this.SetButton(false);
    }

    public void SetButtonOff()
    {
        SetButton(false);
    }

    public void SetButton(bool a)
    {
        if (a)
        {
            this.transform.localPosition = initVec;
            // Hides itself after 15 seconds if unanswered, counted from the latest invite.
            this.CancelInvoke("SetButtonOff");
            this.Invoke("SetButtonOff", 15);
        }
        else
        {
            this.transform.localPosition = initVec + Vector3.right * 9000;
        }

    }

	// Update is called once per frame
	void Update () {
	}
}
