// Stand-in of the game servers' connection handling: a TCP listener on 127.0.0.1; each client gets a thread
// that cuts the byte stream into packets by the 8-byte header (size, type) and hands each to the server's handler,
// a network's delay after it came (NetworkDelayMs): on the loopback an answer would otherwise come back within the
// client's frame that sent the request, which the game's real servers, across a network, never do.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public abstract class SocketServer
	{
		protected readonly Store _store;
		readonly int _port;
		readonly string _name;
		/// <summary>The least time between a request and its handling: more than one frame of the client (30 a second), as
		/// a real server's answer comes no sooner than that.</summary>
		public const int NetworkDelayMs = 50;

		protected SocketServer(Store store, int port, string name)
		{
			_store = store;
			_port = port;
			_name = name;
		}

		/// <summary>Listens on the loopback address, IPv4 and (where the machine has it) IPv6: the client's
		/// socket prefers an IPv6 address when the host name resolves to one.</summary>
		public void Start()
		{
			Listen(IPAddress.Loopback);
			try { Listen(IPAddress.IPv6Loopback); }
			catch (SocketException) { }
		}

		void Listen(IPAddress address)
		{
			TcpListener listener = new TcpListener(address, _port);
			listener.Start();
			Thread thread = new Thread(() =>
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					Thread session = new Thread(() => Serve(client)) { IsBackground = true };
					session.Start();
				}
			}) { IsBackground = true };
			thread.Start();
		}

		void Serve(TcpClient client)
		{
			Session session = new Session(client, _name);
			Log.Write(_name + ": client connected");
			try
			{
				Connected(session);
				NetworkStream stream = client.GetStream();
				while (true)
				{
					byte[] header = ReadExactly(stream, 8);
					if (header == null)
						break;
					int size = BitConverter.ToInt32(header, 0);
					if (size < 8)
					{
						Log.Write(_name + ": bad packet size " + size);
						break;
					}
					byte[] packet = new byte[size];
					Buffer.BlockCopy(header, 0, packet, 0, 8);
					byte[] body = ReadExactly(stream, size - 8);
					if (body == null)
						break;
					Buffer.BlockCopy(body, 0, packet, 8, body.Length);
					Thread.Sleep(NetworkDelayMs);
					Handle(session, new PacketReader(packet));
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			Log.Write(_name + ": client disconnected");
			client.Close();
			Disconnected(session);
		}

		static byte[] ReadExactly(NetworkStream stream, int count)
		{
			byte[] buffer = new byte[count];
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
					return null;
				read += n;
			}
			return buffer;
		}

		protected virtual void Connected(Session session) { }

		protected virtual void Disconnected(Session session) { }

		protected abstract void Handle(Session session, PacketReader packet);
	}

	public class Session
	{
		readonly TcpClient _client;
		readonly string _name;
		public Account Account;

		public Session(TcpClient client, string name)
		{
			_client = client;
			_name = name;
		}

		/// <summary>Closes the connection from the server's end, as a dropped network does.</summary>
		public void Close()
		{
			_client.Close();
		}

		public void Send(byte[] packet, string what)
		{
			Log.Write(_name + ": answer " + what + " (" + packet.Length + " bytes)");
			lock (this)
				_client.GetStream().Write(packet, 0, packet.Length);
		}
	}
}
