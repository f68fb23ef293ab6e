/*
 * Keeps one scene-wide GUIManager that stores a GUI root and a popup root, and fetches a component
 * of a requested type from either one. Both typed getters return null until the matching Set call
 * has stored a root.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	private static GUIManager _instance;
	public  static GUIManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (GUIManager)FindObjectOfType(typeof(GUIManager));
				
				// When the scene has no GUIManager, this creates a new GameObject named GUIManager
				// to host one.
				if (FindObjectOfType(typeof(GUIManager)) as GUIManager == null)
				{
					GameObject go = new GameObject();
					
					go.name = "GUIManager";
					_instance = go.AddComponent<GUIManager>();
				}
			}
			
			return _instance;
		}
	}

	GameObject _guiRoot = null;

	public GameObject guiRoot {
		get { 
			return _guiRoot; 
		}		
	}

	public void SetGuiRoot( GameObject root ){
		_guiRoot = root;
	}
	
	public T GetGuiRoot<T>() where T : Component
	{
		if( null != _guiRoot)
			return _guiRoot.GetComponent<T>();
		else
			return null;
	}
	
	GameObject _popupRoot = null;

	public GameObject popupRoot {

		get { 
			return _popupRoot;
		}		
	}

	public void SetPopupRoot( GameObject root ){
		_popupRoot = root;
	}

	/// <summary>
	/// Returns null if no popup root is set, or if that root has no T component.
	/// </summary>
	public T GetPopupRoot<T>() where T : Component
	{
		if( null != _popupRoot)
			return _popupRoot.GetComponent<T>();
		else
			return null;
	}
}
