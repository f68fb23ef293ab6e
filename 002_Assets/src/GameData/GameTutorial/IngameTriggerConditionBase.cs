using System;
using System.Collections.Generic;
using SimpleJSON;
using GodLib;

/// <summary>
/// A condition of an ingame trigger (IngameTriggerComponent): the game broadcasts its events
/// (ingame_main.BroadCastTriggerEvent) to every trigger; a condition becomes satisfied by the events it waits for
/// (or by time) and stays so until the trigger resets it after firing its actions.
/// A trigger script names its conditions in "OR" / "AND" / "IF" arrays of nodes: {"TYPE": "&lt;EventType&gt;", ...};
/// a node that holds an "OR"/"AND" array is a nested AndOrCond; "TIME" waits "SECONDS".
/// </summary>
public abstract class IngameTriggerConditionBase
{
	public enum EventType
	{
		NONE = 0,
		RECEIVE_PACKET_GC,
		GIVE_TURN,
		ARRIVE_AT_BLOCK,
		GET_BLOCK_BY_TYPE,
		BUYOUT,
		COLOR_MONOPOLY,
		SEND_MONEY_TO_MONEY_BOX,
		DICE_CONTROL,
		DICE_CONTROL_ALERT,
		DICE_RANDOM,
		DICE_RANDOM_ALERT,
		SHOW_INGAME_POPUP,
		SHOW_SLINGSHOT,
		SLINGSHOT_TOUCH,
	}

	public enum DICE_CONTROL_ALERT_STATE
	{
		ALERT_START = 0,
		ALERT_END = 1,
	}

	public enum DICE_RANDOM_ALERT_STATE
	{
		ALERT_START = 0,
		ALERT_END = 1,
	}

	// ---- the data of the events
	public class EventData
	{
		public long _playerID = -1;
	}

	public class EventData_ReceivePacketGC : EventData { public int _packetType; }
	public class EventData_GiveTurn : EventData { }
	public class EventData_ArriveAtBlock : EventData { public int _blockID; public int _arriveEventState; }
	public class EventData_GetBlockByType : EventData { public int _blockType; }
	public class EventData_Buyout : EventData { }
	public class EventData_ColorMonopoly : EventData { }
	public class EventData_SendMoneyToMoneyBox : EventData { }
	public class EventData_DiceControl : EventData { public int _section; }
	public class EventData_DiceControlAlert : EventData { public int _state; }
	public class EventData_DiceRandom : EventData { }
	public class EventData_DiceRandomAlert : EventData { public int _state; }
	public class EventData_IngamePopup : EventData { public int _popupType; public bool _isShow; }

	protected ingame_main _main;
	protected bool _satisfied;

	public virtual bool LoadData(JSONNode rootNode, ingame_main main)
	{
		_main = main;
		return true;
	}

	public virtual void ResetCondition()
	{
		_satisfied = false;
	}

	public virtual void UpdateCondition(float d_time)
	{
	}

	public virtual bool Satisfied()
	{
		return _satisfied;
	}

	/// <summary>Called after each check of the trigger; a condition that only holds for one check drops it here.</summary>
	public virtual void SatisfiedClear()
	{
	}

	public virtual void ReceiveEvent(EventType type, EventData data)
	{
	}

	/// <summary>The condition of one node of a trigger script; null when the node names no known condition.</summary>
	public static IngameTriggerConditionBase Create(JSONNode node)
	{
		if (node["OR"].AsArray.Count > 0)
			return new AndOrCond(AndOrCond.AndOrType.OR);
		if (node["AND"].AsArray.Count > 0)
			return new AndOrCond(AndOrCond.AndOrType.AND);

		string type = node["TYPE"].Value;
		if (type == "TIME")
			return new TimeCond();

		EventType eventType;
		if (Enum.TryParse(type, out eventType))
			return new EventCond(eventType);

		MLog.LogError("Not Found On Condition Type [" + type + "]");
		return null;
	}
}

/// <summary>Joins its conditions: AND holds when all hold, OR when one does.</summary>
public partial class AndOrCond : IngameTriggerConditionBase
{
	readonly AndOrType _type;
	readonly List<IngameTriggerConditionBase> _conditions = new List<IngameTriggerConditionBase>();

	public AndOrCond(AndOrType type)
	{
		_type = type;
	}

	public override bool LoadData(JSONNode rootNode, ingame_main main)
	{
		base.LoadData(rootNode, main);

		JSONArray arr = rootNode["OR"].AsArray;
		if (arr.Count == 0) arr = rootNode["AND"].AsArray;
		if (arr.Count == 0) arr = rootNode["IF"].AsArray;

		foreach (JSONNode node in arr)
		{
			IngameTriggerConditionBase cond = Create(node);
			if (cond == null || !cond.LoadData(node, main))
				return false;
			_conditions.Add(cond);
		}
		return true;
	}

	public override void ResetCondition()
	{
		base.ResetCondition();
		foreach (IngameTriggerConditionBase cond in _conditions)
			cond.ResetCondition();
	}

	public override void UpdateCondition(float d_time)
	{
		foreach (IngameTriggerConditionBase cond in _conditions)
			cond.UpdateCondition(d_time);
	}

	public override bool Satisfied()
	{
		if (_conditions.Count == 0)
			return false;
		if (_type == AndOrType.OR)
		{
			foreach (IngameTriggerConditionBase cond in _conditions)
			{
				if (cond.Satisfied())
					return true;
			}
			return false;
		}
		foreach (IngameTriggerConditionBase cond in _conditions)
		{
			if (!cond.Satisfied())
				return false;
		}
		return true;
	}

	public override void SatisfiedClear()
	{
		foreach (IngameTriggerConditionBase cond in _conditions)
			cond.SatisfiedClear();
	}

	public override void ReceiveEvent(EventType type, EventData data)
	{
		foreach (IngameTriggerConditionBase cond in _conditions)
			cond.ReceiveEvent(type, data);
	}
}

/// <summary>
/// Holds once its event came with the wanted data: optional keys PLAYER ("OWNER" or an account), PACKET_TYPE
/// (a Packet_GC name), BLOCK_ID, BLOCK_TYPE (a block type name), POPUP_TYPE (an INGAME_POPUP_TYPE name), STATE, IS_SHOW.
/// </summary>
public class EventCond : IngameTriggerConditionBase
{
	readonly EventType _eventType;
	readonly Dictionary<string, string> _want = new Dictionary<string, string>();

	public EventCond(EventType type)
	{
		_eventType = type;
	}

	public EventType WaitedEvent { get { return _eventType; } }

	public override bool LoadData(JSONNode rootNode, ingame_main main)
	{
		base.LoadData(rootNode, main);
		foreach (string key in new[] { "PLAYER", "PACKET_TYPE", "BLOCK_ID", "BLOCK_TYPE", "POPUP_TYPE", "STATE", "IS_SHOW" })
		{
			string v = rootNode[key].Value;
			if (!string.IsNullOrEmpty(v))
				_want[key] = v;
		}
		return true;
	}

	public override void ReceiveEvent(EventType type, EventData data)
	{
		if (type == _eventType && Matches(data))
			_satisfied = true;
	}

	bool Matches(EventData data)
	{
		foreach (KeyValuePair<string, string> pair in _want)
		{
			if (data == null)
				return false;
			switch (pair.Key)
			{
				case "PLAYER":
					long account = pair.Value == "OWNER" ? GameGlobal.Instance().OwnerInfo.accountSeq : ParseLong(pair.Value);
					if (data._playerID != account) return false;
					break;
				case "PACKET_TYPE":
					EventData_ReceivePacketGC rp = data as EventData_ReceivePacketGC;
					if (rp == null || !SameEnum<Packet_GC.PACKET_GC>(pair.Value, rp._packetType)) return false;
					break;
				case "BLOCK_ID":
					EventData_ArriveAtBlock ab = data as EventData_ArriveAtBlock;
					if (ab == null || ab._blockID != (int)ParseLong(pair.Value)) return false;
					break;
				case "BLOCK_TYPE":
					EventData_GetBlockByType gb = data as EventData_GetBlockByType;
					if (gb == null || !SameEnum<ingame_main.Block.Type>(pair.Value, gb._blockType)) return false;
					break;
				case "POPUP_TYPE":
					EventData_IngamePopup ip = data as EventData_IngamePopup;
					if (ip == null || !SameEnum<INGAME_POPUP_TYPE>(pair.Value, ip._popupType)) return false;
					break;
				case "STATE":
					int state = data is EventData_DiceControlAlert ? ((EventData_DiceControlAlert)data)._state :
						data is EventData_DiceRandomAlert ? ((EventData_DiceRandomAlert)data)._state : -1;
					if (state != (int)ParseLong(pair.Value)) return false;
					break;
				case "IS_SHOW":
					EventData_IngamePopup sp = data as EventData_IngamePopup;
					if (sp == null || sp._isShow != (pair.Value == "true" || pair.Value == "1")) return false;
					break;
			}
		}
		return true;
	}

	static long ParseLong(string s)
	{
		long v;
		return long.TryParse(s, out v) ? v : long.MinValue;
	}

	static bool SameEnum<T>(string want, int value) where T : struct
	{
		T parsed;
		if (Enum.TryParse(want, out parsed))
			return Convert.ToInt32(parsed) == value;
		return ParseLong(want) == value;
	}
}

/// <summary>Holds after SECONDS of game time since the trigger was (re)set.</summary>
public class TimeCond : IngameTriggerConditionBase
{
	float _seconds;
	float _elapsed;

	public override bool LoadData(JSONNode rootNode, ingame_main main)
	{
		base.LoadData(rootNode, main);
		_seconds = rootNode["SECONDS"].AsFloat;
		return true;
	}

	public override void ResetCondition()
	{
		base.ResetCondition();
		_elapsed = 0f;
	}

	public override void UpdateCondition(float d_time)
	{
		_elapsed += d_time;
		if (_elapsed >= _seconds)
			_satisfied = true;
	}
}
