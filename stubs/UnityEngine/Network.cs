// Engine stand-in: Unity's legacy networking (Network, NetworkView, [RPC]) for one peer in one process.
// The host runs RPCs here; a client sends what goes to the server to the game-server stand-in that
// the start registers at an address (INetworkServer), which answers or runs the program's own method.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method)] public class RPC : Attribute { }

    public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
    public enum NetworkConnectionError { NoError, ConnectionFailed }

    public struct NetworkPlayer
    {
        internal int id;
        internal NetworkPlayer(int id) { this.id = id; }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) => a.id == b.id;
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) => a.id != b.id;
        public override bool Equals(object o) => o is NetworkPlayer p && p.id == id;
        public override int GetHashCode() => id;
        public override string ToString() => id.ToString();
    }

    public struct NetworkViewID
    {
        internal int id;
        public static bool operator ==(NetworkViewID a, NetworkViewID b) => a.id == b.id;
        public static bool operator !=(NetworkViewID a, NetworkViewID b) => a.id != b.id;
        public override bool Equals(object o) => o is NetworkViewID v && v.id == id;
        public override int GetHashCode() => id;
        public override string ToString() => "AllocatedID: " + id;
    }

    public struct NetworkMessageInfo
    {
        public NetworkPlayer sender;
        public NetworkView networkView;
    }

    /// <summary>What the game-server stand-in does for a client connected to it.</summary>
    public interface INetworkServer
    {
        /// <summary>A client connected as this player.</summary>
        void OnConnected(NetworkPlayer client);
        /// <summary>An RPC reached the server; false if the server leaves it to the program's own method.</summary>
        bool OnRPC(NetworkView view, string name, object[] args, NetworkPlayer sender);
        /// <summary>The client network-instantiated this object.</summary>
        void OnNetworkInstantiate(GameObject obj, NetworkPlayer owner);
    }

    public class NetworkView : Behaviour
    {
        public NetworkViewID viewID;
        public NetworkPlayer owner;
        public bool isMine => owner == Network.player;

        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (Network.server != null)
            {
                bool here = mode == RPCMode.All || mode == RPCMode.AllBuffered;
                if (here) Receive(name, args, Network.player);
                if (!Network.server.OnRPC(this, name, args, Network.player) && !here) Receive(name, args, Network.player);
            }
            else if (mode != RPCMode.Others && mode != RPCMode.OthersBuffered) Receive(name, args, Network.player);
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            if (target == Network.player) Receive(name, args, Network.player);
            else if (Network.server != null && target == Network.serverPlayer && !Network.server.OnRPC(this, name, args, Network.player))
                Receive(name, args, Network.player);
        }

        /// <summary>An RPC that the server sends to this peer.</summary>
        public void ReceiveFromServer(string name, params object[] args) { Receive(name, args, Network.serverPlayer); }

        /// <summary>Runs here the [RPC] methods of that name whose parameters fit, on every script of this object.</summary>
        public void Receive(string name, object[] args, NetworkPlayer sender)
        {
            var info = new NetworkMessageInfo { sender = sender, networkView = this };
            bool any = false;
            foreach (MonoBehaviour c in GetComponents<MonoBehaviour>())
                foreach (MethodInfo m in Engine.Methods(c.GetType(), name).Where(m => m.GetCustomAttribute<RPC>() != null))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    bool withInfo = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(NetworkMessageInfo);
                    object[] full = withInfo ? args.Concat(new object[] { info }).ToArray() : args;
                    if (!Engine.Fits(ps, full)) continue;
                    any = true;
                    Engine.Invoke(c, m, Engine.Fill(ps, full));
                    break;
                }
            if (!any) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
        }
    }

    public static class Network
    {
        static readonly Dictionary<string, INetworkServer> servers = new Dictionary<string, INetworkServer>();
        internal static INetworkServer server;
        static int nextView = 1, nextPlayer = 1;
        internal static readonly NetworkPlayer serverPlayer = new NetworkPlayer(0);

        public static bool isServer { get; private set; }
        public static bool isClient { get; private set; }
        public static NetworkPlayer player { get; private set; }

        /// <summary>Registers a game-server stand-in at an address, for Connect.</summary>
        public static void RegisterServer(string ip, int port, INetworkServer s) { servers[ip + ":" + port] = s; }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            isServer = true;
            isClient = false;
            server = null;
            player = serverPlayer;
            Broadcast("OnServerInitialized");
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string ip, int port)
        {
            if (!servers.TryGetValue(ip + ":" + port, out var s))
            {
                Broadcast("OnFailedToConnect");
                return NetworkConnectionError.ConnectionFailed;
            }
            server = s;
            isClient = true;
            player = new NetworkPlayer(nextPlayer++);
            s.OnConnected(player);
            Broadcast("OnConnectedToServer");
            return NetworkConnectionError.NoError;
        }

        /// <summary>The server goes away: OnDisconnectedFromServer, as Unity sends it.</summary>
        public static void Disconnect()
        {
            bool was = isServer || isClient;
            isServer = isClient = false;
            server = null;
            if (was) Broadcast("OnDisconnectedFromServer");
        }

        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            Object made = Object.Instantiate(prefab, position, rotation);
            GameObject g = made as GameObject ?? ((Component)made).gameObject;
            foreach (NetworkView v in g.GetComponentsInChildren<NetworkView>())
            {
                v.viewID = new NetworkViewID { id = nextView++ };
                v.owner = player;
            }
            server?.OnNetworkInstantiate(g, player);
            return made;
        }

        public static void Destroy(NetworkViewID viewID)
        {
            NetworkView v = Engine.All.SelectMany(g => g.components).OfType<NetworkView>().FirstOrDefault(x => x.viewID == viewID);
            if (v != null) Object.Destroy(v.gameObject);
        }

        /// <summary>Buffered RPCs matter only to peers that join later, and none does here.</summary>
        public static void RemoveRPCs(NetworkViewID viewID) { }

        /// <summary>Gives a view of a scene object an id, as Unity does for views saved in a scene.</summary>
        public static void AllocateSceneView(NetworkView v) { v.viewID = new NetworkViewID { id = nextView++ }; v.owner = serverPlayer; }

        static void Broadcast(string message)
        {
            foreach (GameObject g in Engine.All.ToList()) if (g.activeInHierarchy) g.SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }

        internal static void Reset()
        {
            isServer = isClient = false;
            server = null;
            player = default;
            nextView = nextPlayer = 1;
        }
    }
}
