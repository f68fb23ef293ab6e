using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	/// <summary>The framing rules of the client's socket: a packet is handed on whole, once, whatever the reads.</summary>
	public class ClientSocketTests
	{
		static byte[] Packet(int type, params byte[] payload)
		{
			var bytes = new byte[8 + payload.Length];
			BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 0);
			BitConverter.GetBytes(type).CopyTo(bytes, 4);
			payload.CopyTo(bytes, 8);
			return bytes;
		}

		sealed class Link : IDisposable
		{
			readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
			public readonly ClientScoket Client = new ClientScoket();
			public readonly List<(int type, byte[] bytes)> Received = new List<(int, byte[])>();
			public NetworkStream Server;
			TcpClient _accepted;

			public Link(byte[] disconnectPacket = null)
			{
				_listener.Start();
				Client.SetDelegatePacketParser((type, bytes) => Received.Add((type, bytes)));
				bool connected = false;
				Client.SetDelegateConnect(ok => connected = ok);
				Client.Connect("127.0.0.1", ((IPEndPoint)_listener.LocalEndpoint).Port, disconnectPacket);
				_accepted = _listener.AcceptTcpClient();
				Server = _accepted.GetStream();
				Assert.True(Pump(() => connected), "the socket did not connect");
			}

			public bool Pump(Func<bool> until)
			{
				for (int i = 0; i < 500 && !until(); i++)
				{
					Client.Update();
					Thread.Sleep(2);
				}
				return until();
			}

			public void CloseServer() { _accepted.Close(); }

			public void Dispose()
			{
				Client.Close(false);
				_accepted.Close();
				_listener.Stop();
			}
		}

		[Fact]
		public void A_packet_split_over_two_reads_arrives_once_whole()
		{
			using (var link = new Link())
			{
				var packet = Packet(20005, 1, 2, 3, 4, 5, 6);
				link.Server.Write(packet, 0, 5);
				link.Server.Flush();
				link.Pump(() => link.Received.Count > 0);
				Assert.Empty(link.Received);

				link.Server.Write(packet, 5, packet.Length - 5);
				Assert.True(link.Pump(() => link.Received.Count == 1));
				Assert.Equal(20005, link.Received[0].type);
				Assert.Equal(packet, link.Received[0].bytes);
			}
		}

		[Fact]
		public void Two_packets_in_one_read_arrive_as_two()
		{
			using (var link = new Link())
			{
				var first = Packet(20010, 7);
				var second = Packet(20011, 8, 9);
				var both = new byte[first.Length + second.Length];
				first.CopyTo(both, 0);
				second.CopyTo(both, first.Length);
				link.Server.Write(both, 0, both.Length);

				Assert.True(link.Pump(() => link.Received.Count == 2));
				Assert.Equal(new[] { 20010, 20011 }, new[] { link.Received[0].type, link.Received[1].type });
				Assert.Equal(second, link.Received[1].bytes);
			}
		}

		[Fact]
		public void A_closed_connection_hands_on_the_disconnect_packet()
		{
			var disconnect = Packet((int)Packet_GC.PACKET_GC.GC_ERROR, 0x1b, 0x27, 0, 0);
			using (var link = new Link(disconnect))
			{
				link.CloseServer();

				Assert.True(link.Pump(() => link.Received.Count == 1));
				Assert.Equal(disconnect, link.Received[0].bytes);
			}
		}
	}
}
