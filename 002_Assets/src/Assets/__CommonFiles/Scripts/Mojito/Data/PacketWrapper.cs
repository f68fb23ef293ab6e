/*
 * Carries one request through its life: the outgoing packet, the raw JSON reply, the parsed reply,
 * the success and network error state, and the callbacks.
 */
using System;
using ObveVik.Packet;
using SimpleJSON;

namespace ObveVik
{
	public class PacketWrapper
	{
		public WWW_ERROR_CODE _wwwErrorCode;

		public bool _Success;

		public bool _isGetMethod;

		public bool _useMissionServer;

		public BaseSendPacket _SendPacket;

		public BaseReceivePacket _ReceivePacket;

		public JSONNode _JsonRoot;

		public Action<PacketWrapper> _ReceiveJsonCb;

		public Action<PacketWrapper> _FinishCb;
	}
}
