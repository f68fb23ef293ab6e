// Stand-in of the Rcs SDK's matchmakers: no matchmaking service is reached. The offline matchmaker keeps the
// player's attributes in memory and finds no other users; the online one joins and leaves lobbies locally,
// where no other player ever waits.
using System;
using System.Collections.Generic;

namespace Rcs
{
	public class OfflineMatchmaker
	{
		public enum ResultCode { Ok }

		readonly Session _session;
		readonly Dictionary<string, Variant> _attributes = new Dictionary<string, Variant>();

		public OfflineMatchmaker(Session session)
		{
			_session = session;
		}

		public void SetAttributes(Dictionary<string, Variant> attributes, Action<ResultCode> callback)
		{
			if (attributes != null)
				foreach (var pair in attributes)
					_attributes[pair.Key] = pair.Value;
			if (callback != null)
				callback(ResultCode.Ok);
		}

		public void GetAttributes(Action<ResultCode, Dictionary<string, Variant>> callback)
		{
			if (callback != null)
				callback(ResultCode.Ok, new Dictionary<string, Variant>(_attributes));
		}

		/// <summary>Runs the matching function over the other users: there are none here.</summary>
		public void MatchUsers(string functionName, Dictionary<string, Variant> arguments, Action<ResultCode, List<string>> callback)
		{
			if (callback != null)
				callback(ResultCode.Ok, new List<string>());
		}
	}

	public class OnlineMatchmaker
	{
		public enum ResultCode { Ok }

		public class Response
		{
			public ResultCode Result { get; internal set; }
			public string Message { get; internal set; }
		}

		readonly Session _session;
		readonly List<string> _lobbies = new List<string>();

		public OnlineMatchmaker(Session session)
		{
			_session = session;
		}

		/// <summary>Joins the lobby; no one else is in it, so the match has only this player.</summary>
		public void JoinLobby(string lobby, ulong timeout, Action<Response, List<string>, string> callback)
		{
			if (!_lobbies.Contains(lobby))
				_lobbies.Add(lobby);
			string flowId = "local-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			if (callback != null)
				callback(new Response { Result = ResultCode.Ok, Message = "joined " + lobby }, new List<string>(), flowId);
		}

		public void LeaveLobby(string lobby, Action<Response> callback)
		{
			_lobbies.Remove(lobby);
			if (callback != null)
				callback(new Response { Result = ResultCode.Ok, Message = "left " + lobby });
		}

		public void FetchLobbies(Action<Response, List<string>> callback)
		{
			if (callback != null)
				callback(new Response { Result = ResultCode.Ok, Message = string.Empty }, new List<string>(_lobbies));
		}
	}
}
