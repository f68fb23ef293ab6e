// Stand-in of the Rcs SDK's Session and Variant: sign-in answers a local guest account at once (no identity
// service is reached); the profile fields set on the session are kept in memory.
using System;
using System.Collections.Generic;

namespace Rcs
{
	public class Session
	{
		readonly Dictionary<string, Variant> _profileFields = new Dictionary<string, Variant>();

		/// <summary>The signed-in account (a local guest), null before Login.</summary>
		public string AccountId { get; private set; }
		public bool IsLoggedIn { get { return AccountId != null; } }

		/// <summary>Signs in: answers a local guest account and hands the session to the callback.</summary>
		public void Login(Action<Session> onLoggedIn)
		{
			if (AccountId == null)
				AccountId = "guest-" + Guid.NewGuid().ToString("N").Substring(0, 12);
			if (onLoggedIn != null)
				onLoggedIn(this);
		}

		public void ClearProfileFields()
		{
			_profileFields.Clear();
		}

		public void SetProfileFields(Dictionary<string, Variant> fields)
		{
			if (fields == null)
				return;
			foreach (var pair in fields)
				_profileFields[pair.Key] = pair.Value;
		}
	}

	/// <summary>A value of one of four kinds.</summary>
	public class Variant
	{
		public enum Type { Boolean, Integer, Float, String }

		readonly Type _type;
		readonly bool _bool;
		readonly long _int;
		readonly double _double;
		readonly string _string;

		public Variant(bool value) { _type = Type.Boolean; _bool = value; }
		public Variant(int value) { _type = Type.Integer; _int = value; }
		public Variant(long value) { _type = Type.Integer; _int = value; }
		public Variant(double value) { _type = Type.Float; _double = value; }
		public Variant(string value) { _type = Type.String; _string = value ?? string.Empty; }

		public Type GetVariantType() { return _type; }
		public bool BoolValue() { return _bool; }
		public long IntValue() { return _int; }
		public double DoubleValue() { return _type == Type.Integer ? _int : _double; }
		public string StringValue() { return _string; }
	}
}
