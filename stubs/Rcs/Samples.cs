// Stand-in of the Rcs SDK samples' helpers that the test screens (TutorialView views) call: Util (the IMGUI row
// layout: labels, buttons and text fields placed left to right in rows of the screen's width), TutorialMenu (the
// sample's menu: signs the identity session in, lists the views by name and shows the one picked, with a Back
// button), and the namespaces CoreUtilCS and Growth.Utils that the samples import.
using System;
using System.Collections.Generic;
using Rcs;
using UnityEngine;

public static class Util
{
	public static float buttonHeight { get { return Screen.height * 0.08f; } }
	public static float buttonGapX { get { return Screen.width * 0.01f; } }
	public static float buttonGapY { get { return Screen.height * 0.01f; } }

	static float s_x;
	static float s_y;

	/// <summary>Back to the top left of the screen.</summary>
	public static void Reset()
	{
		s_x = buttonGapX;
		s_y = buttonGapY;
	}

	/// <summary>Starts a new row below the current one.</summary>
	public static void NextRow()
	{
		s_x = buttonGapX;
		s_y += buttonHeight + buttonGapY;
	}

	/// <summary>The next place of the row, widthPercent of the screen's width wide.</summary>
	public static Rect GetRect(int widthPercent)
	{
		Rect rect = new Rect(s_x, s_y, Screen.width * widthPercent / 100f, buttonHeight);
		s_x += rect.width + buttonGapX;
		return rect;
	}

	public static void Label(Rect rect, string text) { GUI.Label(rect, text); }
	public static void Label(int widthPercent, string text) { GUI.Label(GetRect(widthPercent), text); }

	public static bool Button(Rect rect, string text) { return GUI.Button(rect, text); }
	public static bool Button(int widthPercent, string text) { return GUI.Button(GetRect(widthPercent), text); }
	public static bool Button(string text) { return Button(30, text); }

	public static string Textfield(int widthPercent, string text) { return GUI.TextField(GetRect(widthPercent), text); }
}

public class TutorialMenu : MonoBehaviour
{
	class View
	{
		public string name;
		public Action show;
		public Action hide;
		public Action drawGUI;
		public Func<bool> navigateBack;
	}

	static Session s_session;
	static readonly List<View> s_views = new List<View>();
	static View s_current;

	/// <summary>The signed-in identity session that the views hand to the SDK's services.</summary>
	public static Session IdentitySession { get { return s_session; } }

	public static bool IdentitySessionReady() { return s_session != null && s_session.IsLoggedIn; }

	public static string IdentitySessionNotInitilisedMessage() { return "Identity session is not initialised: the menu signs it in when it starts."; }

	/// <summary>A view puts itself in the menu under its name.</summary>
	public static void AddView(string name, Action show, Action hide, Action drawGUI, Func<bool> navigateBack)
	{
		s_views.RemoveAll(v => v.name == name);
		s_views.Add(new View { name = name, show = show, hide = hide, drawGUI = drawGUI, navigateBack = navigateBack });
	}

	public static void RemoveView(string name)
	{
		if (s_current != null && s_current.name == name) s_current = null;
		s_views.RemoveAll(v => v.name == name);
	}

	/// <summary>The name of the view shown, null while the menu is shown.</summary>
	public static string CurrentView { get { return s_current != null ? s_current.name : null; } }

	void Awake()
	{
		if (s_session == null)
		{
			s_session = new Session();
			s_session.Login(null);
		}
	}

	void OnGUI()
	{
		Util.Reset();
		if (s_current == null)
		{
			Util.Label(90, "Rcs SDK test menu");
			Util.NextRow();
			foreach (View view in s_views.ToArray())
			{
				if (Util.Button(view.name))
				{
					s_current = view;
					view.show();
				}
				Util.NextRow();
			}
			return;
		}
		View shown = s_current;
		if (Util.Button("Back") && !shown.navigateBack())
		{
			shown.hide();
			s_current = null;
			return;
		}
		Util.Label(60, shown.name);
		Util.NextRow();
		shown.drawGUI();
	}
}

namespace CoreUtilCS
{
	/// <summary>The samples import this namespace; the helpers they call from it are the global Util.</summary>
	internal static class NamespaceOfSamples { }
}

namespace Growth.Utils
{
	/// <summary>The samples import this namespace; they call nothing of it.</summary>
	internal static class NamespaceOfSamples { }
}
