/*
 * Owns three client sockets (game, chat and guild chat) on one object that survives scene loads
 * and is reached through the lazily created Instance. Awake creates each socket and hands it
 * parser, connect and disconnect callbacks from NetworkProcess. Update calls each socket's Update
 * every frame. Connect methods open the sockets, and the Post_ methods send already encoded
 * packets. Post_Send also reads the outgoing game packet's header and records lock-range types in
 * NetworkProcess.
 */
using UnityEngine;
using GodLib;

public class NetworkManager : MonoBehaviour
{

	/// <summary>
	/// Cached singleton, filled by Instance and cleared in OnApplicationQuit.
	/// </summary>
	private static NetworkManager _instance;

	private ClientScoket _clientSocket = null;
	private ClientScoket _clientSocketChat = null;
	private ClientScoket _clientSocketGuildChat = null;

	/// <summary>
	/// Public so the Unity inspector can override it; only Connect uses _host and _port, while the
	/// chat connections take their address as arguments.
	/// </summary>
	public string _host = "10.1.1.26";
	
	public int _port = 20801;

	public static NetworkManager Instance
	{
		
		get
		{
			// Looks for an existing component in the scene first, and creates a new container
			// object only if none is found; AddComponent runs Awake, so the sockets exist before
			// the reference is returned.
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType(typeof(NetworkManager)) as NetworkManager;
				if (_instance == null) {
					GameObject obj = new GameObject("NetworkManagerContainer");
					
					_instance = obj.AddComponent(typeof(NetworkManager)) as NetworkManager;
				}

			}
			return _instance;
		}
		
	}

	/// <summary>
	/// Each socket goes through the same steps: create it, call Close(true), then register its
	/// NetworkProcess callbacks before any Connect call can happen.
	/// </summary>
	void Awake()
	{
		_clientSocket = new ClientScoket();
		
		_clientSocket.Close( true );
		
		_clientSocket.SetDelegatePacketParser( new DelegatePacketParser( NetworkProcess.Instance().Receiver ) );
		_clientSocket.SetDelegateDisconnect( new DelegateDisconnect( NetworkProcess.Instance().CallBackSocketDisconnect ) );
		_clientSocket.SetDelegateConnect( new DelegateConnect( NetworkProcess.Instance().CallBackSocketConnect ) );


		_clientSocketChat = new ClientScoket();
		
		_clientSocketChat.Close( true );
		
		_clientSocketChat.SetDelegatePacketParser( new DelegatePacketParser( NetworkProcess.Instance().Receiver_Chat ) );
		_clientSocketChat.SetDelegateDisconnect( new DelegateDisconnect( NetworkProcess.Instance().CallBackSocketDisconnect_Chat ) );
		_clientSocketChat.SetDelegateConnect( new DelegateConnect( NetworkProcess.Instance().CallBackSocketConnect_Chat ) );

		_clientSocketGuildChat = new ClientScoket();
		
		_clientSocketGuildChat.Close( true );
		
		_clientSocketGuildChat.SetDelegatePacketParser( new DelegatePacketParser( NetworkProcess.Instance().Receiver_GuildChat ) );
		_clientSocketGuildChat.SetDelegateDisconnect( new DelegateDisconnect( NetworkProcess.Instance().CallBackSocketDisconnect_Chat ) );
		_clientSocketGuildChat.SetDelegateConnect( new DelegateConnect( NetworkProcess.Instance().CallBackSocketConnect_GuildChat ) );

	}



	// Use this for initialization
	void Start () 
	{
		// Keeps this object, and with it the three sockets, alive when a new scene loads.
		DontDestroyOnLoad(this);
	}

	void OnApplicationQuit()
	{
		// After this, a later Instance call searches the scene again instead of returning the old
		// reference.
		_instance = null;
	}

	/// <summary>
	/// Gives the same result as IsServerConnected: false when the game socket was never created,
	/// otherwise the socket's own state.
	/// </summary>
	public bool IsConnected()
	{
		if( _clientSocket == null )
			return false;
		
		return _clientSocket.IsConnected();	
	}
	
	/// <summary>
	/// Returns false only when the game socket is missing; otherwise it returns whatever the
	/// socket's Connect reports for _host and _port.
	/// </summary>
	public bool Connect()
	{
		if( _clientSocket == null )
			return false;

		P_GC_ERROR packet = new P_GC_ERROR();
		packet.errorCode = 10011;
		
		return _clientSocket.Connect (_host, _port, packet.Encoding ());
	}
	
	public bool Connect_Chat( string addr, int port )
	{
		if( _clientSocketChat == null )
		{
			MLog.LogError( "Connect_Chat. clientSocketChat is NULL" );
			return false;
		}
		
		MLog.Log( "Connect_Chat... @ " + addr + ":" + port );
		
		P_HC_ERROR packet = new P_HC_ERROR();
		packet.errorCode = 10011;
		
		return _clientSocketChat.Connect( addr, port, packet.Encoding() );
	}

	public bool Connect_GuildChat( string addr, int port )
	{
		if( _clientSocketGuildChat == null )
		{
			MLog.LogError( "Connect_Guild_Chat. clientSocketGuildChat is NULL" );
			return false;
		}
		
		MLog.Log( "Connect_Guild_Chat... @ " + addr + ":" + port );
		
		P_HC_ERROR packet = new P_HC_ERROR();
		packet.errorCode = 10011;
		
		return _clientSocketGuildChat.Connect( addr, port, packet.Encoding() );
	}

	/// <summary>
	/// Returns true whenever the socket exists, whatever the socket's Disconnect does.
	/// </summary>
	public bool Disconnect()
	{
		if( _clientSocket == null )
			return false;
		else
			_clientSocket.Disconnect();

		return true;
	}
	
	public bool Disconnect_Chat()
	{
		if( _clientSocketChat == null )
			return false;
		else
			_clientSocketChat.Disconnect();


		return true;
	}

	public bool Disconnect_GuildChat ()
	{
		if( _clientSocketGuildChat == null )
			return false;
		else
			_clientSocketGuildChat.Disconnect();
		
		return true;
	}

	public bool IsServerConnected()
	{
		if( _clientSocket == null )
			return false;
		
		return _clientSocket.IsConnected();	
	}
	
	public bool IsChatServerConnected()
	{
		if( _clientSocketChat == null )
			return false;
		
		return _clientSocketChat.IsConnected();	
	}

	public bool IsGuildChatServerConnected()
	{
		if( _clientSocketGuildChat == null )
			return false;
		
		return _clientSocketGuildChat.IsConnected();	
	}


	// Update is called once per frame
	void Update () 
	{
		// Each socket is checked for null separately, so a missing one does not stop the others
		// from being updated.
		if( _clientSocket != null )
			_clientSocket.Update();
		
		if( _clientSocketChat != null )
			_clientSocketChat.Update();

		if ( _clientSocketGuildChat != null )
			_clientSocketGuildChat.Update();

	}
	
	/// <summary>
	/// Decodes only the 8-byte header from offset 0 to learn the type; the body bytes are passed to
	/// Send unchanged.
	/// </summary>
	public void Post_Send( byte[] packet )
	{
		if( _clientSocket == null )
		{
			MLog.LogError( "_clientSocket == null" );
			return;
		}
		
		PACKET_BASE NetPacket = new PACKET_BASE();
		NetPacket.Decoding( packet, 0 );
		
		// Ping and pong sends are left out of the log; every other type is logged by its enum
		// name.
		if (NetPacket.type != (int)Packet_CG.PACKET_CG.CG_PING && NetPacket.type != (int)Packet_CG.PACKET_CG.CG_PONG)
			MLog.Log(string.Format("PacketSender = {0}", (Packet_CG.PACKET_CG)NetPacket.type));
		
		// The range check is inclusive at both ends, and the type is recorded before Send is
		// called.
		if ((int)Packet_CG.PACKET_CG.CG_PACKET_LOCK_TYPE_BEGIN <= NetPacket.type && NetPacket.type <= (int)Packet_CG.PACKET_CG.CG_PACKET_LOCK_TYPE_END)
		{
			NetworkProcess.Instance()._LastSendLockPacketCG = (Packet_CG.PACKET_CG)NetPacket.type;
		}
		
		_clientSocket.Send( packet );
	}

	/// <summary>
	/// Unlike Post_Send, chat sends do no header decoding or logging.
	/// </summary>
	public void Post_Chat_Send( byte[] packet )
	{
		if( _clientSocketChat == null )
		{
			MLog.LogError( "_clientSocketChat == null" );
			return;
		}
		
		_clientSocketChat.Send( packet );
	}

	public void Post_Guild_Chat_Send( byte[] packet )
	{
		if( _clientSocketGuildChat == null )
		{
			MLog.LogError( "_clientSocketGuildChat == null" );
			return;
		}
		
		_clientSocketGuildChat.Send( packet );
	}

	

}
