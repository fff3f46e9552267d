// Part of a plain local stand-in for the Unity engine's legacy networking and its master server:
// no peers and no sockets. It is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public enum NetworkConnectionError
	{
		NoError = 0,
		ConnectionFailed = 15,
		AlreadyConnectedToServer = 16,
		TooManyConnectedPlayers = 18,
		AlreadyConnectedToAnotherServer = -1,
		CreateSocketOrThreadFailure = -2,
		IncorrectParameters = -3,
		EmptyConnectTarget = -4
	}

	public enum NetworkDisconnection
	{
		LostConnection = 20,
		Disconnected = 19
	}

	public enum MasterServerEvent
	{
		RegistrationFailedGameName = 0,
		RegistrationFailedGameType = 1,
		RegistrationFailedNoServer = 2,
		RegistrationSucceeded = 3,
		HostListReceived = 4
	}

	public enum ConnectionTesterStatus
	{
		Error = -2,
		Undetermined = -1,
		PublicIPIsConnectable = 2,
		PublicIPPortBlocked = 3,
		PublicIPNoServerStarted = 4,
		LimitedNATPunchthroughPortRestricted = 5,
		LimitedNATPunchthroughSymmetric = 6,
		NATpunchthroughFullCone = 7,
		NATpunchthroughAddressRestrictedCone = 8
	}

	public enum RPCMode
	{
		Server = 0,
		Others = 1,
		All = 2,
		OthersBuffered = 5,
		AllBuffered = 6
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute
	{
	}

	/// <summary>A peer. Every peer here is this machine.</summary>
	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
		public int port { get { return Network.listenPort; } }

		public override string ToString()
		{
			return Network.isServer ? "0" : "-1";
		}
	}

	public struct NetworkMessageInfo
	{
	}

	public class HostData
	{
		public string gameType;
		public string gameName;
		public int connectedPlayers;
		public int playerLimit;
	}

	/// <summary>The state OnSerializeNetworkView sends: with no peer, nothing is sent or received.</summary>
	public class BitStream
	{
		public bool isWriting { get; private set; }

		public void Serialize(ref bool value) { }
		public void Serialize(ref int value) { }
		public void Serialize(ref Vector3 value) { }
		public void Serialize(ref Quaternion value) { }
	}

	public class NetworkView : Behaviour
	{
		public Component observed { get; set; }

		/// <summary>Everything is local, so this peer owns every view.</summary>
		public bool isMine { get { return true; } }

		/// <summary>The game sends every RPC to Others, and there are no others: it reaches no one.</summary>
		public void RPC(string name, RPCMode mode, params object[] args)
		{
		}
	}

	/// <summary>
	/// This peer alone. Messages to every script: OnMasterServerEvent and OnFailedToConnectToMasterServer
	/// (the master server's answers) and OnFailedToConnect (Connect) a frame later; OnDisconnectedFromServer
	/// at once on Disconnect. OnPlayerConnected, OnPlayerDisconnected and OnConnectedToServer need a
	/// second peer, which there is not, so they never happen.
	/// </summary>
	public static class Network
	{
		private static bool server;
		private static bool client;
		private static bool disconnecting;
		private static bool pumped;
		private static readonly List<(string message, object[] args)> later = new List<(string, object[])>();
		internal static int connections;
		internal static int listenPort;

		public static bool isServer { get { return server; } }
		public static bool isClient { get { return client; } }
		public static string natFacilitatorIP { get; set; } = string.Empty;

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (server || client)
			{
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			server = true;
			Network.connections = connections;
			Network.listenPort = listenPort;
			return NetworkConnectionError.NoError;
		}

		/// <summary>There is no peer to reach: the attempt starts, then fails.</summary>
		public static NetworkConnectionError Connect(HostData hostData)
		{
			Send("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
			return NetworkConnectionError.NoError;
		}

		/// <summary>As in Unity, the server too gets OnDisconnectedFromServer, while isServer is still true.</summary>
		public static void Disconnect()
		{
			if (!(server || client) || disconnecting)
			{
				return;
			}
			disconnecting = true;
			try
			{
				MasterServer.UnregisterHost();
				Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
			}
			finally
			{
				server = false;
				client = false;
				disconnecting = false;
			}
		}

		/// <summary>No facilitator to test against.</summary>
		public static ConnectionTesterStatus TestConnection()
		{
			return ConnectionTesterStatus.Error;
		}

		public static ConnectionTesterStatus TestConnectionNAT()
		{
			return ConnectionTesterStatus.Error;
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			return Object.Instantiate(prefab, position, rotation);
		}

		public static void Destroy(GameObject gameObject)
		{
			Object.Destroy(gameObject);
		}

		public static void RemoveRPCs(NetworkPlayer playerToClear)
		{
		}

		public static void RemoveRPCsInGroup(int group)
		{
		}

		/// <summary>
		/// Sends a message that Unity delivers after the call has returned (the master server's
		/// answers, a failed connection): it waits for the next Pump. Until the frame loop has
		/// called Pump once, it goes out at once.
		/// </summary>
		internal static void Send(string message, params object[] args)
		{
			if (pumped)
			{
				later.Add((message, args));
			}
			else
			{
				Engine.Broadcast(message, args);
			}
		}

		/// <summary>Called by the frame loop once a frame: delivers the messages sent since the last call.</summary>
		internal static void Pump()
		{
			pumped = true;
			var due = later.ToArray();
			later.Clear();
			foreach (var (message, args) in due)
			{
				Engine.Broadcast(message, args);
			}
		}

		/// <summary>Forgets every peer, host and pending message (a fresh start of the engine).</summary>
		internal static void Reset()
		{
			server = client = disconnecting = pumped = false;
			later.Clear();
			connections = listenPort = 0;
			natFacilitatorIP = string.Empty;
			MasterServer.Reset();
		}
	}

	public static class MasterServer
	{
		private static readonly List<HostData> hosts = new List<HostData>();
		private static HostData mine;
		private static HostData[] polled = new HostData[0];

		public static string ipAddress { get; set; } = string.Empty;

		/// <summary>The master server runs on this machine: it is reached only at an address of this machine
		/// (loopback or an address of a local interface). Nothing is sent anywhere.</summary>
		private static bool Reachable()
		{
			if (string.IsNullOrWhiteSpace(ipAddress))
			{
				return false;
			}
			try
			{
				var local = NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(u => u.Address);
				return Dns.GetHostAddresses(ipAddress).Any(a => IPAddress.IsLoopback(a) || local.Contains(a));
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			if (!Network.isServer)
			{
				Network.Send("OnMasterServerEvent", MasterServerEvent.RegistrationFailedNoServer);
				return;
			}
			if (!Reachable())
			{
				Network.Send("OnFailedToConnectToMasterServer", NetworkConnectionError.CreateSocketOrThreadFailure);
				return;
			}
			hosts.Remove(mine);
			mine = new HostData
			{
				gameType = gameTypeName,
				gameName = gameName,
				connectedPlayers = 1,
				playerLimit = Network.connections + 1
			};
			hosts.Add(mine);
			Network.Send("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded);
		}

		public static void UnregisterHost()
		{
			hosts.Remove(mine);
			mine = null;
		}

		/// <summary>Lists the hosts of that type registered in this process.</summary>
		public static void RequestHostList(string gameTypeName)
		{
			if (!Reachable())
			{
				Network.Send("OnFailedToConnectToMasterServer", NetworkConnectionError.CreateSocketOrThreadFailure);
				return;
			}
			polled = hosts.Where(h => h.gameType == gameTypeName).ToArray();
			Network.Send("OnMasterServerEvent", MasterServerEvent.HostListReceived);
		}

		public static HostData[] PollHostList()
		{
			return polled;
		}

		public static void ClearHostList()
		{
			polled = new HostData[0];
		}

		internal static void Reset()
		{
			hosts.Clear();
			mine = null;
			polled = new HostData[0];
			ipAddress = string.Empty;
		}
	}
}
