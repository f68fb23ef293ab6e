// Stand-in of the publisher SDK's own e-mail login window (the SDK shows it over the game when an e-mail sign-in has no
// kept session): an e-mail address and a password; "Log in" signs in to the account that has the address (its password
// must match; a new address makes its account), "Cancel" gives up the sign-in. Objects of its own, built with NGUI's
// widgets so that the host's touches and typing reach them: Dradevo_Email_Login/Email, /Password, /btn_login, /btn_cancel,
// and /Message for the error.
using System;
using UnityEngine;
using Welmeza;

internal static class EmailLoginScreen
{
	/// <summary>Shows the window; done gets the signed-in account's key, or 0 when cancelled.</summary>
	public static void Show(Action<long> done)
	{
		var root = new GameObject("Dradevo_Email_Login");
		Label(root, "title", "E-mail login");
		var email = Input(root, "Email", "E-mail address");
		var password = Input(root, "Password", "Password");
		var message = Label(root, "Message", "");
		Button(root, "btn_login", "Log in", () =>
		{
			var r = LocalAccount.EmailSignIn((email.value ?? "").Trim(), password.value ?? "");
			if (r.code != 0)
			{
				message.text = r.message;
				Debug.Log("[Dradevo] e-mail login refused: " + r.message);
				return;
			}
			UnityEngine.Object.Destroy(root);
			done(r.key);
		});
		Button(root, "btn_cancel", "Cancel", () =>
		{
			UnityEngine.Object.Destroy(root);
			done(0);
		});
	}

	static UILabel Label(GameObject parent, string name, string text)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		var label = go.AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UIInput Input(GameObject parent, string name, string hint)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		Label(go, "Label", hint);
		return go.AddComponent<UIInput>();
	}

	static void Button(GameObject parent, string name, string text, Action onClick)
	{
		var go = Label(parent, name, text).gameObject;
		UIEventListener.Get(go).onClick = _ => onClick();
	}
}
