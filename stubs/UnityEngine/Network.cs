// Stand-in for the engine's networking (Network, NetworkView, NetworkPlayer, MasterServer). Peers are
// processes of the host on this machine, over TCP on the loopback address only, one JSON array of
// strings a line. A view is matched across peers by its object's name; the server relays calls
// between clients and keeps the buffered ones for peers that join later. Events reach the scripts
// at the start of a frame, on the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
    public enum NetworkPeerType { Disconnected, Server, Client, Connecting }

    public enum NetworkDisconnection { LostConnection, Disconnected }

    public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, ConnectionFailed, InvalidPassword }

    public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute
    {
    }

    public struct NetworkPlayer
    {
        internal int id;

        public override string ToString() => id.ToString();
    }

    public sealed class HostData
    {
        public string gameName;
        public int connectedPlayers;
        public int playerLimit;
    }

    /// <summary>No host is ever registered here, so the list is always empty.</summary>
    public static class MasterServer
    {
        public static void RequestHostList(string gameTypeName)
        {
        }

        public static HostData[] PollHostList() => new HostData[0];

        public static void UnregisterHost()
        {
        }
    }

    public sealed class NetworkView : Behaviour
    {
        /// <summary>Every view here is made by the peer's own scene.</summary>
        public bool isMine => true;

        public void RPC(string name, RPCMode mode, params object[] args) => Network.Send(gameObject.name, name, (int)mode, -1, args);

        public void RPC(string name, NetworkPlayer target, params object[] args) => Network.Send(gameObject.name, name, -1, target.id, args);
    }

    public static class Network
    {
        private sealed class Link
        {
            public TcpClient tcp;
            public StreamReader reader;
            public StreamWriter writer;
            public int id;

            public Link(TcpClient tcp)
            {
                this.tcp = tcp;
                reader = new StreamReader(tcp.GetStream());
                writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
            }

            public void Send(params string[] message)
            {
                try
                {
                    lock (writer)
                    {
                        writer.WriteLine(JsonSerializer.Serialize(message));
                    }
                }
                catch (Exception)
                {
                    // A closed link is reported by its reading thread.
                }
            }

            public string[] Read()
            {
                string line = reader.ReadLine();
                return line == null ? null : JsonSerializer.Deserialize<string[]>(line);
            }
        }

        private static readonly ConcurrentQueue<(int session, Action action)> events = new ConcurrentQueue<(int, Action)>();
        private static readonly List<Link> clients = new List<Link>();
        private static readonly List<string[]> buffered = new List<string[]>();
        private static TcpListener listener;
        private static Link server;
        private static int session;
        private static int lastId;
        private static int myId;

        public static string incomingPassword = string.Empty;
        public static NetworkPeerType peerType { get; private set; }
        public static bool isServer => peerType == NetworkPeerType.Server;
        public static bool isClient => peerType == NetworkPeerType.Client;

        /// <summary>
        /// Does nothing here, while Unity's call turns on encryption of the connection.
        /// </summary>
        public static void InitializeSecurity()
        {
        }

        public static bool HavePublicAddress() => false;

        private static void Post(int forSession, Action action) => events.Enqueue((forSession, action));

        private static void Run(Action body) => new Thread(() => body()) { IsBackground = true }.Start();

        /// <summary>Runs the events that the connections queued, at the start of a frame.</summary>
        internal static void Pump()
        {
            while (events.TryDequeue(out var e))
            {
                if (e.session == session)
                {
                    e.action();
                }
            }
        }

        /// <summary>
        /// The connection count and the NAT flag are ignored, so any number of clients may join;
        /// Unity turns away clients beyond the connections limit.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            try
            {
                listener = new TcpListener(IPAddress.Loopback, listenPort);
                listener.Start();
            }
            catch (Exception e)
            {
                Debug.Log("Failed to initialize network interface. " + e.Message);
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            int current = ++session;
            peerType = NetworkPeerType.Server;
            myId = lastId = 0;
            TcpListener accepting = listener;
            Run(() =>
            {
                while (true)
                {
                    Link link;
                    try
                    {
                        link = new Link(accepting.AcceptTcpClient());
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    Run(() => Serve(current, link));
                }
            });
            Post(current, () => Host.Broadcast("OnServerInitialized"));
            return NetworkConnectionError.NoError;
        }

        private static void Serve(int current, Link link)
        {
            string[] hello = Read(link);
            if (hello == null || hello[0] != "hello" || hello[1] != incomingPassword)
            {
                link.Send("deny");
                link.tcp.Close();
                return;
            }
            link.id = Interlocked.Increment(ref lastId);
            link.Send("ok", link.id.ToString());
            Post(current, () =>
            {
                clients.Add(link);
                foreach (string[] call in buffered)
                {
                    link.Send(call);
                }
                Host.Broadcast("OnPlayerConnected", new NetworkPlayer { id = link.id });
            });
            string[] message;
            while ((message = Read(link)) != null && message[0] == "rpc")
            {
                string[] call = message;
                Post(current, () => Route(call, link.id));
            }
            Post(current, () =>
            {
                clients.Remove(link);
                link.tcp.Close();
                Host.Broadcast("OnPlayerDisconnected", new NetworkPlayer { id = link.id });
            });
        }

        private static string[] Read(Link link)
        {
            try
            {
                return link.Read();
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static NetworkConnectionError Connect(string IP, int remotePort, string password)
        {
            int current = ++session;
            peerType = NetworkPeerType.Connecting;
            Run(() =>
            {
                Link link;
                string[] answer = null;
                try
                {
                    // Any address other than loopback fails here with ConnectionFailed, while
                    // Unity connects to remote hosts.
                    if (!IPAddress.IsLoopback(IPAddress.Parse(IP)))
                    {
                        throw new SocketException();
                    }
                    link = new Link(new TcpClient(IP, remotePort));
                    link.Send("hello", password);
                    answer = link.Read();
                }
                catch (Exception)
                {
                    link = null;
                }
                if (answer == null || answer[0] != "ok")
                {
                    Post(current, () => Fail(answer != null && answer[0] == "deny" ? NetworkConnectionError.InvalidPassword : NetworkConnectionError.ConnectionFailed));
                    return;
                }
                Post(current, () =>
                {
                    server = link;
                    myId = int.Parse(answer[1]);
                    peerType = NetworkPeerType.Client;
                    Host.Broadcast("OnConnectedToServer");
                });
                string[] message;
                while ((message = Read(link)) != null && message[0] == "rpc")
                {
                    string[] call = message;
                    Post(current, () => Route(call, 0));
                }
                bool said = message != null;
                Post(current, () =>
                {
                    Close();
                    Host.Broadcast("OnDisconnectedFromServer", said ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection);
                });
            });
            return NetworkConnectionError.NoError;
        }

        /// <summary>
        /// Always fails here, once in the returned value and again through OnFailedToConnect when
        /// the queued event runs, while Unity connects to the host that the master server listed.
        /// </summary>
        public static NetworkConnectionError Connect(HostData hostData)
        {
            Post(++session, () => Fail(NetworkConnectionError.ConnectionFailed));
            return NetworkConnectionError.ConnectionFailed;
        }

        private static void Fail(NetworkConnectionError error)
        {
            peerType = NetworkPeerType.Disconnected;
            Host.Broadcast("OnFailedToConnect", error);
        }

        /// <summary>Closes every link; the other side is told, so it sees a disconnection, not a lost connection.</summary>
        public static void Disconnect()
        {
            foreach (Link link in clients.Concat(new[] { server }).Where(l => l != null))
            {
                link.Send("bye");
            }
            Close();
        }

        private static void Close()
        {
            session++;
            listener?.Stop();
            foreach (Link link in clients.Concat(new[] { server }).Where(l => l != null))
            {
                link.tcp.Close();
            }
            listener = null;
            server = null;
            clients.Clear();
            buffered.Clear();
            peerType = NetworkPeerType.Disconnected;
        }

        /// <summary>
        /// Only int, float and bool keep their type: any other argument, such as a Vector3, arrives
        /// as its ToString text and a null one as an empty string, while Unity's RPCs pass Vector3,
        /// Quaternion, NetworkPlayer and NetworkViewID as themselves.
        /// </summary>
        private static string Encode(object value) => value is int ? "i" + value : value is float f ? "f" + f.ToString(CultureInfo.InvariantCulture)
            : value is bool b ? (b ? "b1" : "b0") : "s" + value;

        private static object Decode(string text) => text[0] == 'i' ? int.Parse(text.Substring(1)) : text[0] == 'f' ? float.Parse(text.Substring(1), CultureInfo.InvariantCulture)
            : text[0] == 'b' ? text == "b1" : (object)text.Substring(1);

        internal static void Send(string view, string method, int mode, int target, object[] args)
        {
            if (peerType != NetworkPeerType.Server && peerType != NetworkPeerType.Client)
            {
                Debug.Log("Can't send RPC function since no connection was started.");
                return;
            }
            Route(new[] { "rpc", mode.ToString(), target.ToString(), view, method }.Concat(args.Select(Encode)).ToArray(), myId);
        }

        /// <summary>
        /// Runs a call here when it is meant for this peer; the server also passes it on to the
        /// clients it is meant for, other than its sender, and keeps it when it is buffered.
        /// </summary>
        private static void Route(string[] call, int sender)
        {
            RPCMode mode = (RPCMode)int.Parse(call[1]);
            int target = int.Parse(call[2]);
            bool toEveryone = target < 0 && mode != RPCMode.Server;
            bool here = target == myId || (target < 0 && (mode == RPCMode.All || mode == RPCMode.AllBuffered || (sender != myId && (isServer || toEveryone))));
            if (isServer)
            {
                foreach (Link link in clients.Where(l => l.id != sender && (l.id == target || toEveryone)).ToArray())
                {
                    link.Send(call);
                }
                if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered)
                {
                    buffered.Add(call);
                }
            }
            else if (sender == myId && target != myId)
            {
                server.Send(call);
            }
            if (here)
            {
                Invoke(call[3], call[4], call.Skip(5).Select(Decode).ToArray());
            }
        }

        private static void Invoke(string view, string method, object[] args)
        {
            // A call reaches only the first object found with this name and a NetworkView, so
            // same-named objects do not each receive it; Unity routes a call by the view's
            // NetworkViewID.
            GameObject owner = Host.Objects.FirstOrDefault(o => o.name == view && o.GetComponent(typeof(NetworkView)) != null);
            if (owner == null)
            {
                return;
            }
            foreach (MonoBehaviour script in owner.components.OfType<MonoBehaviour>().ToArray())
            {
                Host.Call(script, method, args, true);
            }
        }
    }
}
