// Stand-in for the game engine's legacy networking (UnityEngine, 4.x era): the master server list, a
// client connection and RPCs, within one process. A server is any INetworkServer registered with the
// master server; what it sends back arrives at the start of the next frame, while the client is connected.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    [AttributeUsage(AttributeTargets.Method)]
    public class RPC : Attribute { }

    public enum RPCMode { Server }

    public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15 }

    public struct NetworkPlayer { }

    public class HostData {
        public string gameName;
        public bool useNat;
        public int port;
        public string guid;
    }

    /// <summary>The server side of a connection: it is handed each RPC that a client sends to it.</summary>
    public interface INetworkServer {
        void OnRPC(NetworkView sender, string name, object[] args);
    }

    public static class MasterServer {
        internal static readonly List<(string gameType, HostData data, INetworkServer server)> hosts = new List<(string, HostData, INetworkServer)>();
        static string requested;

        public static void RegisterHost(string gameType, string gameName, INetworkServer server) =>
            hosts.Add((gameType, new HostData { gameName = gameName, port = 25000 + hosts.Count, guid = Guid.NewGuid().ToString() }, server));

        public static void RequestHostList(string gameType) => requested = gameType;
        public static HostData[] PollHostList() => hosts.Where(h => h.gameType == requested).Select(h => h.data).ToArray();
    }

    public static class Network {
        internal static INetworkServer server;
        internal static readonly Queue<Action> inbox = new Queue<Action>();
        public static bool isClient => server != null;
        public static NetworkPlayer player => default;

        /// <summary>OnConnectedToServer, or OnFailedToConnect when no such host, reaches the scene's scripts next frame.</summary>
        public static NetworkConnectionError Connect(string guid) {
            var host = MasterServer.hosts.FirstOrDefault(h => h.data.guid == guid).server;
            if (host == null) {
                inbox.Enqueue(() => EngineLoop.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
                return NetworkConnectionError.ConnectionFailed;
            }
            inbox.Enqueue(() => { server = host; EngineLoop.Broadcast("OnConnectedToServer"); });
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect() => server = null;

        internal static void Deliver() {
            while (inbox.Count > 0) inbox.Dequeue()();
        }
    }

    public class NetworkView : Behaviour {
        /// <summary>From a client to the server it is connected to; dropped when not connected.</summary>
        public void RPC(string name, RPCMode mode, params object[] args) => Network.server?.OnRPC(this, name, args);

        /// <summary>From the server to the client: runs the [RPC] methods of that name on this view's object.</summary>
        public void RPC(string name, NetworkPlayer target, params object[] args) => Network.inbox.Enqueue(() => {
            if (!Network.isClient || !this) return;
            foreach (var script in gameObject.components.OfType<MonoBehaviour>().ToList()) {
                var method = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (method == null || method.GetCustomAttribute<RPC>() == null) continue;
                var parameters = method.GetParameters();
                EngineLoop.Invoke(script, method, args.Select((a, i) => Convert.ChangeType(a, parameters[i].ParameterType)).ToArray());
            }
        });
    }
}
