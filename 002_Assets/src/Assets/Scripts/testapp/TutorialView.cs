using System.IO;
using UnityEngine;

// A test screen of the Rcs SDK: the menu (TutorialMenu) lists it under its TutorialName, shows it when picked
// (Show, then DrawGUI every OnGUI) and hides it on Back (NavigateBack first, OnHide when it answers false).
public abstract class TutorialView : MonoBehaviour
{
	private string _tutorialName;

	public string TutorialName
	{
		get { return string.IsNullOrEmpty(_tutorialName) ? GetType().Name : _tutorialName; }
		set { _tutorialName = value; }
	}

	// The menu's signed-in session that the view hands to the SDK's services.
	public Rcs.Session IdentitySession
	{
		get { return TutorialMenu.IdentitySession; }
	}

	// The folder where the SDK's assets service keeps the assets it loads.
	public string AssetsDataPath
	{
		get
		{
			string path = Path.Combine(Application.persistentDataPath, "rcs_assets");
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			return path;
		}
	}

	public virtual void Show()
	{
	}

	public virtual void OnHide()
	{
	}

	public abstract void DrawGUI();

	// Back pressed while shown: true when the view went back inside itself (it stays shown).
	public virtual bool NavigateBack()
	{
		return false;
	}

	protected void Log(string message)
	{
		Debug.Log("[" + TutorialName + "] " + message);
	}

	protected virtual void OnEnable()
	{
		TutorialMenu.AddView(TutorialName, Show, OnHide, DrawGUI, NavigateBack);
	}

	protected virtual void OnDisable()
	{
		TutorialMenu.RemoveView(TutorialName);
	}
}
