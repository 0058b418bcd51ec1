/*
 * Carries connection settings; ServerMenuScript sets isServer and keeps it across scene loads.
 */
using UnityEngine;

public class NetStore : MonoBehaviour
{
    public string ip;
    public int port;
    public bool isServer;

}
