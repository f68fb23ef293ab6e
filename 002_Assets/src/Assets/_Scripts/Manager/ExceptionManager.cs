using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GodLib;

/// <summary>Keeps the errors and exceptions of the log and sends them, with the account, to the report server.</summary>
public class ExceptionManager : MonoBehaviour
{
	const int _maxLogCount = 100;
	static ExceptionManager _instance;

	public string _url = "";
	public string _Seq = "";
	public string _Nick = "";
	public bool _ClearLogAfterSend;
	readonly List<string> _logs = new List<string>();

	public static ExceptionManager Instance()
	{
		if (_instance == null)
		{
			GameObject go = new GameObject("ExceptionManager");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<ExceptionManager>();
		}
		return _instance;
	}

	public void MakeInstance()
	{
	}

	void OnEnable()
	{
		Application.logMessageReceived += OnLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= OnLog;
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		if (type != LogType.Error && type != LogType.Exception && type != LogType.Assert)
			return;
		if (_logs.Count >= _maxLogCount)
			_logs.RemoveAt(0);
		_logs.Add(type + " : " + condition + "\n" + stackTrace);
	}

	public void SendLog()
	{
		if (_logs.Count == 0)
			return;
		_url = WebDefineURL.ExceptionReportURL;
		StringBuilder sb = new StringBuilder();
		foreach (string log in _logs)
			sb.AppendLine(log);
		StartCoroutine(CoSend(_url, sb.ToString()));
		if (_ClearLogAfterSend)
			_logs.Clear();
	}

	IEnumerator CoSend(string url, string log)
	{
		WWWForm form = new WWWForm();
		form.AddField("seq", _Seq);
		form.AddField("nick", _Nick);
		form.AddField("log", log);
		WWW www = new WWW(url, form);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
			MLog.LogWarning("ExceptionManager.SendLog : " + www.error);
	}
}
