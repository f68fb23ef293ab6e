/*
 * Wraps a TCP socket whose asynchronous connect, receive and send completions run on background
 * threads, and hands their results to a polling Update call on the caller's thread. Connect
 * resolves the host, starts BeginConnect and a 10-second timer; whichever of the connect callback
 * or the timer runs sets a pending flag and a closure that Update later invokes with the stored
 * connect delegate. Received bytes are appended to a shared CircularBuffer under _thisLock, and
 * Update removes at most one complete packet per call, reading an 8-byte header first to learn the
 * packet's size and type. Loss of the connection reaches callers either as a disconnect flag that
 * Update checks or as a caller-supplied disconnect packet written into the buffer.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Timers;
using System.Runtime.InteropServices;

using Object = UnityEngine.Object;

public class ClientScoket
{	
	/// <summary>
	/// Guards the buffer and the callback flags, which are shared between socket and timer callback
	/// threads and the thread that calls Update.
	/// </summary>
	private object _thisLock = new object();

	
	Socket _socket;
	
	private CircularBuffer			_circularBuffer		= new CircularBuffer();			// read & write buffer
	private DelegatePacketParser	_packetParser;										// server -> client message callback
	private DelegateDisconnect		_disconnect;										// disconnect callback
	private DelegateConnect			_conncet;											// conncet callback
	
	/// <summary>
	/// Each BeginReceive allocates a fresh array of this size, so a single receive delivers at most
	/// 1024 bytes.
	/// </summary>
	const int RECEIVE_BUFFER_SIZE = 1024;	
	/// <summary>
	/// Update peeks this many bytes to decode a packet's size and type before it waits for the
	/// whole packet.
	/// </summary>
	const int _headerSize = 8;
	
	bool						_callBackDisconnect	= false;							// disconnect callback 최종처리
	bool						_callBackConnect	= false;							// connect callback 최종처리

	System.Timers.Timer			_connectTimeout		= new System.Timers.Timer(10000);		// 접속 Timeout
	Action<DelegateConnect>		_actionConnect = null;									// connect callback 최종처리
	
	/// <summary>
	/// ClosePacket writes these bytes into the receive buffer, so a lost connection reaches the
	/// packet parser as an ordinary packet.
	/// </summary>
	byte[] _disconnectPacket;
	

	public bool IsConnected()
	{
		if (null == _socket)
			return false;
		return _socket.Connected;
	}

	/// <summary>
	/// A pending connect result is delivered and ends the call; otherwise any pending disconnect
	/// callback runs, then at most one packet is parsed. The header is peeked without moving the
	/// read head, so a partly arrived packet stays whole for a later call. Example: a header
	/// declaring size 20 with 12 bytes buffered returns early; once 20 bytes are there, all 20,
	/// header included, go to the parser.
	/// </summary>
	public void Update()
	{
    	PACKET_BASE packetBase = new PACKET_BASE();
		
		// Close nulls the socket before Update sees its flag, so a pending disconnect callback
		// must still be allowed through.
		if (null == _socket && !_callBackDisconnect)
		    return;

		lock (_thisLock)
		{
		    if(_callBackConnect && null != _actionConnect)
		    {
			    if (null != _actionConnect)
			        _actionConnect(_conncet);
			
			    _callBackConnect = false;
		
				return;
			}
			
		    if(_callBackDisconnect)
		    {
				if(null != _disconnect)
				{
					_disconnect();
				}
			
				_callBackDisconnect = false;
		    }
	
	        if (_circularBuffer.PeekBytes(_headerSize) == false)
	            return;
		
		    byte[] headerBytes = _circularBuffer.ReadBytes(_headerSize, true);
		
		    packetBase.Decoding(headerBytes, 0);

		    // A declared size smaller than the header cannot describe a valid packet, so the
		    // buffer is dropped and a disconnect packet is queued instead.
		    if (packetBase.size < _headerSize)
		    {
		        GodLib.MLog.LogError("invalid packet size:" + packetBase.size);
		        _circularBuffer.Flush();
		        ClosePacket();
		        return;
		    }

		    if (_circularBuffer.PeekBytes(packetBase.size) == false)
		        return;

            byte[] packetBytes = _circularBuffer.ReadBytes(packetBase.size, false);

            if (_packetParser != null)
            {
                _packetParser(packetBase.type, packetBytes);
            }

            // Once everything written has been read, resetting both heads lets the buffer start
            // again from empty instead of growing further.
            if (_circularBuffer._ReadHead == _circularBuffer._WriteHead)
            {
                _circularBuffer.Flush();
            }
		}
	}

	/// <summary>
	/// Holds one parser at a time; a later call replaces the earlier one.
	/// </summary>
	public void SetDelegatePacketParser(DelegatePacketParser parser)
	{		
		if (_packetParser != null)
			_packetParser -= _packetParser;
		
		_packetParser = parser;
	}
	
	public void SetDelegateDisconnect(DelegateDisconnect disconnect)
	{		
		if (_disconnect != null)
			_disconnect -= _disconnect;
		
		_disconnect = disconnect;
	}
	
	public void SetDelegateConnect(DelegateConnect connect)
	{		
		if (_conncet != null)
			_conncet -= _conncet;
		
		_conncet = connect;
	}

	// 접속
	public bool Connect(string host, int port, byte[] disconnectPacket)
	{
		// Returns false without acting when a socket already exists; true only means the connect
		// was started, and its outcome arrives later through Update.
		try
		{
			if (null != _socket)
				return false;
			
			_circularBuffer.Flush();
			
			Close(false);
			host = NetworkSettings.SocketHost(host);

			AddressFamily addressFamily = AddressFamily.InterNetwork;

			IPHostEntry iHostEntry = Dns.GetHostEntry(host);
			IPAddress	connIpAddress = iHostEntry.AddressList[0];
			
			// Defaults to IPv4 but takes the first IPv6 address found; without one, the last
			// listed address is used. Example: [v4a, v6a, v4b] gives v6a over IPv6, while [v4a,
			// v4b] gives v4b over IPv4.
			foreach (IPAddress ip in iHostEntry.AddressList)
			{
				connIpAddress = ip;
				if (ip.AddressFamily == AddressFamily.InterNetworkV6)
				{
					addressFamily = AddressFamily.InterNetworkV6;
					break;
				}
			}

			// 생성된 Asyncallback
			AsyncCallback asyncCallback = new AsyncCallback(Callback_Connected);

			_socket = new Socket(addressFamily, SocketType.Stream, ProtocolType.Tcp);

			IPEndPoint endPoint = new IPEndPoint(connIpAddress, port);
			
			GodLib.MLog.Log("connIpAddress:" + connIpAddress.ToString() +", addressFamily:" + addressFamily.ToString());
			// 접속 실패시 Timeout 설정
			_connectTimeout = new System.Timers.Timer(10000);
			// A new 10-second timer is made for each attempt; if it elapses first,
			// CallBack_ConnectTimeout closes the socket and reports failure.
			_connectTimeout.Elapsed += new ElapsedEventHandler(CallBack_ConnectTimeout);
			_connectTimeout.Start ();

			//asyncCallback이 수행되면, _socket 을 argument로 전달됩니다.
			_socket.BeginConnect(endPoint, asyncCallback, _socket);

			// Stored only once BeginConnect has been called, so ClosePacket has a packet to inject
			// only after Connect reached this point.
			_disconnectPacket = disconnectPacket;
		}
		catch (Exception ex)
		{
			GodLib.MLog.Log("Exception Connect:" + ex.Message);
			
			// Passing true sets the disconnect flag, so Update raises the disconnect delegate for
			// a failed setup.
			Close (true);
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Runs on a timer thread: closes the socket and queues a failed connect result for Update to
	/// deliver.
	/// </summary>
	private void CallBack_ConnectTimeout(object sender, ElapsedEventArgs e)
	{
		_connectTimeout.Dispose();
		
		_socket.Close ();

		lock (_thisLock)
		{
			_callBackConnect = true;
		}
		
		_actionConnect = delegate(DelegateConnect _conncet)
		{
			_conncet(false);
		};
	}

	/// <summary>
	/// Runs when BeginConnect completes; EndConnect throws if the connect failed or the socket was
	/// already closed, and in both cases a result closure is left for Update.
	/// </summary>
	void Callback_Connected(IAsyncResult ar)
	{
		_connectTimeout.Dispose ();

		lock (_thisLock)
		{
			_callBackConnect = true;
		}
	    try
	    {
            Socket socket = (Socket)ar.AsyncState;

            socket.EndConnect(ar);

			// Receiving starts only after EndConnect has succeeded.
			BeginReceive();

            _actionConnect = delegate(DelegateConnect action)
            {
                action(true);
            };
	    }
	    catch (System.Exception ex)
	    {
	        Debug.LogError("Socket Callback_Connected Exception : " + ex.ToString());

            _actionConnect = delegate(DelegateConnect action)
            {
                action(false);
            };
	    }
	}
	
	
	/// <summary>
	/// Closes without raising the disconnect callback.
	/// </summary>
	public bool Disconnect()
	{
		Close(false);
		return true;
	}

	public void BeginReceive()
	{
		// The array is passed as the async state so ReceiveCallBack reads the bytes from the same
		// array they were received into.
		AsyncCallback tCallback = new AsyncCallback(ReceiveCallBack);
		byte[] buff = new byte[RECEIVE_BUFFER_SIZE];
		
		_socket.BeginReceive(buff, 0, RECEIVE_BUFFER_SIZE,SocketFlags.None, tCallback, buff);
	}
	
	/// <summary>
	/// Blocks until the send finishes by waiting on the BeginSend handle; the header is then
	/// decoded only to log packet types other than ping and pong.
	/// </summary>
	public void Send(byte[] buffer)
	{
		if (null == _socket)
		{
            GodLib.MLog.LogError("null == _socket");
			return;
		}

		if (_socket.Connected == false)
		{
            GodLib.MLog.LogError("!_socket.Connected");
			return;
		}

		try
		{
			IAsyncResult asyncResult = _socket.BeginSend(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(SendCallBack), _socket);
			
			asyncResult.AsyncWaitHandle.WaitOne();

            PACKET_BASE packetBase = new PACKET_BASE();
	        packetBase.Decoding(buffer, 0);
            if (packetBase.type != (int)Packet_CG.PACKET_CG.CG_PING && packetBase.type != (int)Packet_CG.PACKET_CG.CG_PONG)
            {

                GodLib.MLog.Log
                    (
                        string.Format("PacketSender = {0} Send Complete.", (Packet_CG.PACKET_CG)packetBase.type)
                    );
            }
		}
		catch (System.Exception ex)
		{
			Debug.LogError("Send::SocketException : " + ex);
			ClosePacket();
		}
	}

	/// <summary>
	/// Appends received bytes to the shared buffer and chains the next receive; a zero-byte read,
	/// meaning the remote end closed, or any EndReceive error is turned into a queued disconnect
	/// packet.
	/// </summary>
	void ReceiveCallBack(IAsyncResult ar)
	{
		byte[] buffer = (byte[])ar.AsyncState;
		int recvByes = 0;
		
		try
		{
			recvByes = _socket.EndReceive(ar);
		}
		catch
		{
			ClosePacket();
			return;
		}
		
		if (recvByes <= 0)
		{
			ClosePacket();
			return;
		}
		
		lock (_thisLock)
		{
			_circularBuffer.WriteBytes(buffer, recvByes);
		}

		try { BeginReceive(); } catch { ClosePacket(); }
	}
	
	/// <summary>
	/// A completion for a socket other than the current one, or any exception while ending the
	/// send, queues a disconnect packet.
	/// </summary>
	void SendCallBack(IAsyncResult ar)
	{
        try
        {
            Socket socket = (Socket)ar.AsyncState;

            _socket.EndSend(ar);

            if (_socket != socket)
            {
                ClosePacket();

				return;
            }

            if (_socket == null)
                return;
			
			if (ar.IsCompleted == false)
			{
				GodLib.MLog.LogError("SendCallBack::ar.IsCompleted == false");
				ClosePacket();
			}
        }
        catch (System.Exception)
        {
            ClosePacket();
        }
	}
	
	/// <summary>
	/// Does not close the socket; it appends the disconnect packet behind any data already
	/// buffered, and writes nothing when no socket exists.
	/// </summary>
	public void ClosePacket()
	{
		lock (_thisLock)
		{
			Debug.LogWarning("ClosePacket()");

			if (null == _socket)
				return;
		
			if (_disconnectPacket != null)
			{
				_circularBuffer.WriteBytes(_disconnectPacket, _disconnectPacket.Length);
			}
		
		}
	}

	/// <summary>
	/// Shutdown and Disconnect are tried only on a connected socket and their errors are only
	/// logged; the socket is then closed and nulled, and unread buffered data is discarded.
	/// </summary>
	public void Close(bool callback = true)
	{
		if (null != _socket)
		{
			lock (_thisLock)
			{
				if (_socket.Connected)
				{
    				try
    				{
    					_socket.Shutdown(SocketShutdown.Both);
    					_socket.Disconnect(false);
					}
					catch (System.Exception ex)
					{
					    Debug.LogError("Socket Close Exception : " + ex.ToString());
					}
				}
            		
				if(callback)
				{
					_callBackDisconnect = true;
				}
			
				_socket.Close();
				_socket = null;

				_circularBuffer.Flush();
			}
		}
	}
	
	/// <summary>
	/// Copies the bytes to unmanaged memory, marshals them as the given type, and returns null when
	/// the type's marshalled size differs from the array length, e.g. a 12-byte array for a 16-byte
	/// struct.
	/// </summary>
	public static object ByteToStructure(byte[] data, Type type)
	{
		IntPtr buff = Marshal.AllocHGlobal(data.Length);          
		Marshal.Copy(data, 0, buff, data.Length);                 
		object obj = Marshal.PtrToStructure(buff, type);          
		Marshal.FreeHGlobal(buff);
		
		if(Marshal.SizeOf(obj) != data.Length)
		{
			return null;
		}
		
		return obj;				                                  
	}
}
