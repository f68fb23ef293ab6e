// Stand-in of the Rcs SDK's Ads: keeps the placements and their state; once the session has started each one
// is Ready. No ad network is reached and no ad content comes, so a renderable placement never gets an image.
// Showing a placement shown in a screen region (AddPlacementNormalized) keeps it Shown until Hide; any other
// placement plays through at once and finishes without reward (Shown, Hidden, reward result RewardAborted).
using System.Collections.Generic;

namespace Rcs
{
	public class Ads
	{
		public enum State { Ready, Shown, Hidden }
		public enum RewardResult { RewardCompleted, RewardConfirmed, RewardFailed, RewardAborted }
		public enum EventType { Impression }

		public delegate void StateChangedHandler(string placement, State state);
		public delegate void SizeChangedHandler(string placement, int width, int height);
		public delegate bool ActionInvokedHandler(string placement, string action);
		public delegate void NewContentHandler(string placement, int numOfNewContent);
		public delegate void RewardResultHandler(string placement, RewardResult result, string voucherId);
		public delegate bool RendererHandler(string placement, string contentType, List<byte> content);

		class Placement
		{
			public string name;
			public RendererHandler renderer;
			public bool inRegion;
			public float x, y, width, height;
			public State? state;
			public int impressions;
		}

		readonly Session _session;
		readonly Dictionary<string, Placement> _placements = new Dictionary<string, Placement>();
		readonly List<string> _order = new List<string>();
		bool _started;

		StateChangedHandler _onStateChanged;
		SizeChangedHandler _onSizeChanged;
		ActionInvokedHandler _onActionInvoked;
		NewContentHandler _onNewContent;
		RewardResultHandler _onRewardResult;

		public Ads(Session session)
		{
			_session = session;
		}

		public void SetStateChangedHandler(StateChangedHandler handler) { _onStateChanged = handler; }
		public void SetSizeChangedHandler(SizeChangedHandler handler) { _onSizeChanged = handler; }
		public void SetActionInvokedHandler(ActionInvokedHandler handler) { _onActionInvoked = handler; }
		public void SetNewContentHandler(NewContentHandler handler) { _onNewContent = handler; }
		public void SetRewardResultHandler(RewardResultHandler handler) { _onRewardResult = handler; }

		public void AddPlacement(string placement)
		{
			Add(new Placement { name = placement });
		}

		public void AddPlacement(string placement, RendererHandler renderer)
		{
			Add(new Placement { name = placement, renderer = renderer });
		}

		/// <summary>A placement shown in a region of the screen, given as parts (0..1) of its width and height.</summary>
		public void AddPlacementNormalized(string placement, float x, float y, float width, float height)
		{
			Add(new Placement { name = placement, inRegion = true, x = x, y = y, width = width, height = height });
		}

		void Add(Placement p)
		{
			if (string.IsNullOrEmpty(p.name))
				return;
			if (!_placements.ContainsKey(p.name))
				_order.Add(p.name);
			_placements[p.name] = p;
			if (_started)
				SetState(p, State.Ready);
		}

		/// <summary>Starts the ads session: every placement becomes Ready.</summary>
		public void StartSession()
		{
			if (_started)
				return;
			_started = true;
			foreach (var name in _order.ToArray())
				SetState(_placements[name], State.Ready);
		}

		public bool Show(string placement)
		{
			Placement p;
			if (!_placements.TryGetValue(placement ?? string.Empty, out p) || p.state == null || p.state == State.Shown)
				return false;
			p.impressions++;
			SetState(p, State.Shown);
			if (!p.inRegion)
			{
				SetState(p, State.Hidden);
				if (_onRewardResult != null)
					_onRewardResult(p.name, RewardResult.RewardAborted, string.Empty);
			}
			return true;
		}

		public void Hide(string placement)
		{
			Placement p;
			if (_placements.TryGetValue(placement ?? string.Empty, out p) && p.state == State.Shown)
				SetState(p, State.Hidden);
		}

		/// <summary>Counts an event of a placement the game draws itself.</summary>
		public void TrackEvent(string placement, EventType eventType)
		{
			Placement p;
			if (eventType == EventType.Impression && _placements.TryGetValue(placement ?? string.Empty, out p))
				p.impressions++;
		}

		/// <summary>A click on a placement the game draws itself: its content has no link here, so nothing opens.</summary>
		public void HandleClick(string placement)
		{
		}

		void SetState(Placement p, State state)
		{
			p.state = state;
			if (_onStateChanged != null)
				_onStateChanged(p.name, state);
		}
	}
}
