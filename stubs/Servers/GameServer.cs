/*
 * Game-server stand-in, in-process: what the game server does for a client connected to it. It
 * answers the server-bound RPCs that this program only declares; any other it leaves to the
 * program's own [RPC] method, as the server runs the same scripts. Its answers arrive at the end of
 * the frame, as a network's would.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GameServer : INetworkServer
{
	/// <summary>A new player's character: grey mane, coat and eye, which the creator turns into random colours.</summary>
	public const string NewCharacter = "999999#999999#999999#3#0#1#1#999999#0#1";
	public Vector3 Spawn = new Vector3(2, 1, 0);
	public readonly List<NetworkPlayer> clients = new List<NetworkPlayer>();
	/// <summary>The players who said yes to the arena invite.</summary>
	public readonly List<NetworkPlayer> arena = new List<NetworkPlayer>();
	public readonly Dictionary<NetworkPlayer, string> characters = new Dictionary<NetworkPlayer, string>();
	private readonly Dictionary<NetworkPlayer, int> bodies = new Dictionary<NetworkPlayer, int>();
	private int hash;

	public void OnConnected(NetworkPlayer client)
	{
		clients.Add(client);
		Debug.Log("Game server: player " + client + " connected");
	}

	public bool OnRPC(NetworkView view, string name, object[] args, NetworkPlayer sender)
	{
		switch (name)
		{
			case "RequestChar":
				string stored;
				Answer(view, "SendCharacterInfo", args[0], characters.TryGetValue(sender, out stored) ? stored : NewCharacter, sender);
				return true;
			case "SendCharacterInfo":
				characters[sender] = (string)args[1];
				Answer(view, "AcceptedPlayer", Spawn);
				return true;
			case "ClientUseSpell":
				// A spell that goes to its target is cast only on a player who is there.
				SkillCastingManager spell = SkillDataBaseScript.SkillDB[(int)args[0]].GetComponent<SkillCastingManager>();
				GameObject[] players = GameFrame.ThisGameFrame.players;
				int target = (int)args[1];
				if ((spell.HitEffect == null && spell.Bullet == null && !spell.RopeSpell) || (target >= 0 && target < players.Length && players[target] != null))
					Answer(view, "ServerUseSpell", args[0], args[1], args[2], args[3], ++hash);
				return true;
			case "ArenaConfirm":
				arena.Add((NetworkPlayer)args[0]);
				Debug.Log("Game server: player " + args[0] + " goes to the arena");
				return true;
			case "SendChatMessage":
				Answer(view, "SendChatMessage_I", "Player", bodies[sender], args[0], 0);
				return true;
			default:
				return false;
		}
	}

	// A body the client made gets the next free id, its stored look and its stat preset's stats.
	public void OnNetworkInstantiate(GameObject obj, NetworkPlayer owner)
	{
		string stored;
		if (obj.GetComponent<defaultBodyVars>() != null)
			Engine.EndOfFrame(() => bodies[owner] = Enter(obj, "Player", characters.TryGetValue(owner, out stored) ? stored : null));
	}

	/// <summary>Another player enters the world: the server makes their body on this client.</summary>
	public GameObject OtherPlayer(GameObject prefab, string name, Vector3 at, string character)
	{
		GameObject obj = (GameObject)Object.Instantiate(prefab, at, Quaternion.identity);
		Network.AllocateSceneView(obj.GetComponent<NetworkView>());
		Enter(obj, name, character);
		return obj;
	}

	private int Enter(GameObject obj, string name, string character)
	{
		defaultBodyVars body = obj.GetComponent<defaultBodyVars>();
		GameObject[] players = GameFrame.ThisGameFrame.players;
		int id = 0;
		while (players[id] != null) id++;
		if (character != null)
		{
			string[] look = character.Split('#');
			body.ManeColor = Utils.HexToColor(look[0]);
			body.CoatColor = Utils.HexToColor(look[1]);
			body.EyeColor = Utils.HexToColor(look[2]);
			obj.GetComponent<CharacterColorManager>().ChangeRace(int.Parse(look[3]));
		}
		obj.GetComponent<NetworkView>().ReceiveFromServer("GiveObjectID", name, id);
		GameBodyVars v = obj.GetComponent<GameBodyVars>();
		NetworkView gm = GameObject.Find("GM").GetComponent<NetworkView>();
		gm.ReceiveFromServer("StatsCheck", id, string.Format(CultureInfo.InvariantCulture, "{0}#{1}#{2}#{3}#{4}",
			(int)v._maxhealth, v._healthregen, v.MoveSpeed, v.AttackDelay, v.Team));
		gm.ReceiveFromServer("SetHealth", (int)v._maxhealth, (int)v._maxhealth, id);
		return id;
	}

	private void Answer(NetworkView view, string name, params object[] args)
	{
		Engine.EndOfFrame(() => { if (view) view.ReceiveFromServer(name, args); });
	}
}
