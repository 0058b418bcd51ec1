/*
 * Game-server stand-in, in-process: what the game server does for a client connected to it. It
 * answers the server-bound RPCs that this program only declares; any other it leaves to the
 * program's own [RPC] method, as the server runs the same scripts.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameServer : INetworkServer
{
	public readonly List<NetworkPlayer> clients = new List<NetworkPlayer>();

	public void OnConnected(NetworkPlayer client)
	{
		clients.Add(client);
		Debug.Log("Game server: player " + client + " connected");
	}

	public bool OnRPC(NetworkView view, string name, object[] args, NetworkPlayer sender)
	{
		return false;
	}

	public void OnNetworkInstantiate(GameObject obj, NetworkPlayer owner)
	{
	}
}
