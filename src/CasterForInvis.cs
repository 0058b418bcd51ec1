/*
 * On the server, Network.Destroy removes the parent's networked object for all peers, after
 * RemoveRPCs drops the RPCs buffered for it.
 */
using UnityEngine;

public class CasterForInvis : MonoBehaviour 
{
    public CasterForInvis() 
    {
	}

    public void _Destroy()
    {
        if (Network.isServer)
        {
            Network.RemoveRPCs(transform.parent.GetComponent<NetworkView>().viewID);
            Network.Destroy(transform.parent.GetComponent<NetworkView>().viewID);
        }
    }

}
