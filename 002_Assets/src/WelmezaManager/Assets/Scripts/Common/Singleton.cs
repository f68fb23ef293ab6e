using System;
using UnityEngine;

/// <summary>
/// Be aware this will not prevent a non singleton constructor
///   such as `T myT = new T();`
/// 
/// As a note, this is made as MonoBehaviour because we need Coroutines.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public Singleton() {}

	private static T _instance;
	private static object _lock = new object();
	
	public static T instance
	{
		get
		{
			return Instance;
		}
	}
	
	public static T Instance
	{
		get
		{
			lock(_lock)
			{
				if (_instance == null)
				{
					_instance = (T) FindObjectOfType(typeof(T));
				
					// When more than one instance exists in the scene, the first one found is
					// returned and nothing is created.
					if ( FindObjectsOfType(typeof(T)).Length > 1 )
					{
						return _instance;
					}
				
					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) "+ typeof(T).ToString();
				
						// Only an instance created here survives scene loads; one found in the
						// scene keeps its own lifetime.
						DontDestroyOnLoad(singleton);
					}
				}
			
				return _instance;
			}
		}
	}
	
	public void OnDestroy()
	{
	}

	/// <summary>
	/// The static is cleared, so the next access finds or creates a fresh instance.
	/// </summary>
	public static void Destroy()
	{
		if(_instance != null)
		{
			UnityEngine.Object.Destroy(_instance.gameObject);
			_instance = null;
		}
	}
}
