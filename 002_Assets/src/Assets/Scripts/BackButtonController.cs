using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The device's back button (Escape): calls the method of the last popup that asked for it, or the
/// screen's own method when no popup is open.
/// </summary>
public class BackButtonController : MonoBehaviour
{
	class ComponentEvent
	{
		public MonoBehaviour target;
		public string method;
		public float delay;
		public object arg;
	}

	static BackButtonController _instance;
	public static BackButtonController instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("BackButtonController");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<BackButtonController>();
			}
			return _instance;
		}
	}

	readonly List<ComponentEvent> _events = new List<ComponentEvent>();
	ComponentEvent _sceneEvent;

	/// <summary>While true the back button does nothing.</summary>
	public bool Wait { get; set; }

	public void Init()
	{
		_events.Clear();
		_sceneEvent = null;
		Wait = false;
	}

	/// <summary>A popup that opens asks for the back button until it is used.</summary>
	public void AddComponentEvent(MonoBehaviour target, string method, float delay = 0f, object arg = null)
	{
		_events.Add(new ComponentEvent { target = target, method = method, delay = delay, arg = arg });
	}

	/// <summary>The screen's own back button method.</summary>
	public void SetComponentEvent(MonoBehaviour target, string method, float delay = 0f)
	{
		_sceneEvent = new ComponentEvent { target = target, method = method, delay = delay };
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
			OnBackButton();
	}

	public void OnBackButton()
	{
		if (Wait)
			return;
		_events.RemoveAll(x => x.target == null || !x.target.gameObject.activeInHierarchy);
		ComponentEvent ev = null;
		if (_events.Count > 0)
		{
			ev = _events[_events.Count - 1];
			_events.RemoveAt(_events.Count - 1);
		}
		else if (_sceneEvent != null && _sceneEvent.target != null)
		{
			ev = _sceneEvent;
		}
		if (ev == null)
			return;
		if (ev.delay > 0f)
			ev.target.Invoke(ev.method, ev.delay);
		else
			ev.target.SendMessage(ev.method, ev.arg ?? ev.target.gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
