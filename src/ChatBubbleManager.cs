/*
 * Shows a chat message as a bubble over a player and removes it after four seconds. SetupBubble
 * starts the expiry timer and calls KillObjects on the player's PersonalBubbleManager when its
 * flag c is false. It then shortens the text, spawns a separate text object from tt, and sizes the
 * bubble's square and end circles from the text's preferred width. Expire destroys both objects
 * and sets c back to true, and Update scales the bubble with the camera's orthographic size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatBubbleManager : MonoBehaviour {
    GameObject GUIt;
    [SerializeField]
    private float _a = 0.028f;
    [SerializeField]
    private float _b = 0.0047f;
    [SerializeField]
    float _z=0.04f;
    [SerializeField]
    float a;
    bool Insta;
    [SerializeField]
    GameObject tt;
    PersonalBubbleManager _man;
	// Use this for initialization
	void Awake () {
		
	}

    public void SetupBubble(string s,GameObject ply)
    {
        // Expire reads _man only after its four-second wait, so the assignment below is in place
        // in time.
        StartCoroutine(Expire());
        _man=ply.GetComponent<PersonalBubbleManager>();
        // c is false while an earlier bubble has not yet expired, so KillObjects runs before this
        // bubble registers itself.
        if (_man.c==false)
        {
            _man.KillObjects();
        }
        _man.c = false;
        int length = s.Length;

        string t;
        // Longer messages keep 27 characters plus "...", so they are 30 long. For example, a
        // 45-character message becomes 27 characters and the ellipsis.
        if (length > 30)
        {
            t = s.Substring(0, 27) + "...";
            length = 30;
        }
        else
        {
            t = s;
        }
        
        GUIt = Instantiate(tt);
        GUIt.GetComponent<Text>().text = t;
        float pWidth = GUIt.GetComponent<Text>().preferredWidth;
        float b = 0.1f + ((1920 / Camera.main.pixelWidth) * 0.05f);
        GetComponent<ScreenHeigthPositionAuto>().mult = 1f;
        // The square width grows with the text width. With pWidth 100 it is 0.2 + 0.028*100 = 3.0,
        // and the circles sit at 0.08 + 0.47 = 0.55 and -0.1 - 0.47 = -0.57.
        transform.Find("MainSquare").transform.localScale = new Vector3(0.2f +_a * pWidth, 0.9f,1);
        transform.Find("RightCircle").transform.localScale =new Vector3(1,0.9f,1);
        transform.Find("LeftCircle").transform.localScale =new Vector3(1,0.9f,1);
        transform.Find("MainSquare").transform.localPosition = new Vector3(0, 0.28f, +1);

        transform.Find("RightCircle").transform.localPosition = new Vector3(0.08f + pWidth * _b, 0.28f, 1);
        transform.Find("LeftCircle").transform.localPosition = new Vector3(-0.1f - pWidth * _b, 0.28f, 1);
        GUIt.GetComponent<TextText>()._T = transform.Find("MainSquare").gameObject;
        Insta = true;
        // The player's manager holds the text object as a and the bubble as b.
        ply.GetComponent<PersonalBubbleManager>().a=GUIt;
        ply.GetComponent<PersonalBubbleManager>().b=gameObject;
    }

    IEnumerator Expire()
    {
        yield return new WaitForSeconds(4f);
        Destroy(GUIt);
        Destroy(gameObject);
        _man.c = true;
    }
	// Update is called once per frame
	void Update () {
        if (Insta)
        {
            // Scale follows the camera zoom: orthographicSize 4 gives scale 1 and 8 gives scale 2.
            // Insta keeps this off until SetupBubble has run.
            transform.localScale = Vector3.one * (Camera.main.orthographicSize / 4);

        }
        
    }

}
