// Stand-in of the GCM push plugin (Google Cloud Messaging registration): no push service is reached;
// registering gives a local registration id, handed to the registered-callback once both are there.
using System;
using UnityEngine;

public static class GCM
{
	static bool s_initialized;
	static string s_registrationId;
	static Action<string> s_onRegistered;

	public static void Initialize() { s_initialized = true; }

	public static void Register(string[] senderIds)
	{
		if (!s_initialized) { Debug.LogWarning("[GCM] Register before Initialize"); return; }
		s_registrationId = "local-gcm-" + SystemInfo.deviceUniqueIdentifier;
		s_onRegistered?.Invoke(s_registrationId);
	}

	public static void SetRegisteredCallback(Action<string> callback)
	{
		s_onRegistered = callback;
		if (s_registrationId != null) callback?.Invoke(s_registrationId);
	}
}
