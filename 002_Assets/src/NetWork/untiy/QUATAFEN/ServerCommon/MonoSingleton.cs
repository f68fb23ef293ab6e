/*
 * Gives each MonoBehaviour subclass T one shared static instance. Awake registers the first
 * component of that type to wake. Until then, Instance searches the scene once and logs if none is
 * found. OnApplicationQuit clears the reference.
 */
using System;
using UnityEngine;
using GodLib;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static volatile T s_instance;
			
	protected MonoSingleton() { }

	static MonoSingleton() { }

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				lock (typeof(T))
				{
					// check again
					if (s_instance == null)
					{
						s_instance = FindObjectOfType(typeof(T)) as T;

						if (s_instance == null)
						{
							MLog.Log("Fail to get '" + typeof(T) + "' instance");
						}
					}
				}
			}
			return s_instance;
		}
	}

	protected void Awake()
	{
		// Later components of the same type leave the first one in place.
		if (s_instance == null)
		{
			s_instance = this as T;
		}
	}

	void OnApplicationQuit()
	{
		s_instance = null;
	}

	public virtual void Initialize()
	{
	}

	protected void DontDestroyOnLoad()
	{
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
	}
};
