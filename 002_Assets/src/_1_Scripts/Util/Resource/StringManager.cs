using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GodLib;

/// <summary>
/// The localized string table. One CSV table a language,
/// Resources/ExcludeAssetBundle/String/string_{lang} (columns key,text; lang = kr, en, jp, cs, ct),
/// read through Aether.Csv. A language without its own table uses the English one.
/// The table lives outside the asset bundles, so the update popups can use it before any bundle is loaded.
/// </summary>
public partial class StringManager
{
	const string _tablePathFormat = "ExcludeAssetBundle/String/string_{0}";
	const string _defaultLanguage = "en";

	static StringManager _instance = null;

	Dictionary<string, string> _stringTable = new Dictionary<string, string>();
	bool _isLoad = false;

	public static StringManager Instance()
	{
		if (_instance == null)
		{
			_instance = new StringManager();
		}
		return _instance;
	}

	/// <summary>True once the full table of the current language is loaded (LoadData).</summary>
	public bool IsLoad
	{
		get { return _isLoad; }
	}

	/// <summary>Loads the strings needed before the bundles are ready (update and restart popups).</summary>
	public void LoadFirstData(string lang)
	{
		LoadTable(lang);
	}

	/// <summary>Loads the full table of the language; IsLoad is true afterwards.</summary>
	public void LoadData(string lang)
	{
		_isLoad = false;
		LoadTable(lang);
		_isLoad = true;
	}

	/// <summary>
	/// Dynamic sync of the table with the translation server (BuildSetting._isSyncWebTranslation, off in builds).
	/// The server's answer format is not part of the client, so the local table of the language is kept:
	/// it is (re)loaded, IsLoad is set and callback runs.
	/// </summary>
	public void SyncFromWebServer(Action callback, string lang)
	{
		MLog.Log(string.Format("StringManager.SyncFromWebServer: using the local string table ({0})", lang));
		LoadData(lang);
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>The text of key (the key itself when the table has no such key), with args put into {0}, {1}, ...</summary>
	public string GetString(string key, params object[] args)
	{
		if (key == null)
		{
			return string.Empty;
		}

		string text;
		if (!_stringTable.TryGetValue(key, out text))
		{
			text = key;
		}

		if (args == null || args.Length == 0)
		{
			return text;
		}

		try
		{
			return string.Format(text, args);
		}
		catch (FormatException)
		{
			MLog.LogWarning(string.Format("StringManager.GetString: '{0}' does not fit {1} argument(s)", key, args.Length));
			return text;
		}
	}

	/// <summary>Same as GetString with arguments: the text of key with args put into it.</summary>
	public string Format(string key, params object[] args)
	{
		return GetString(key, args);
	}

	/// <summary>An amount of money with thousands separators (1234567 → "1,234,567").</summary>
	public string GetStringFromMoney(long money, bool forBMFont = true)
	{
		return money.ToString("N0", CultureInfo.InvariantCulture);
	}

	void LoadTable(string lang)
	{
		if (string.IsNullOrEmpty(lang))
		{
			lang = _defaultLanguage;
		}

		Dictionary<string, string> table = ReadTable(lang);
		if (table == null && lang != _defaultLanguage)
		{
			MLog.LogWarning(string.Format("StringManager: no string table for '{0}', using '{1}'", lang, _defaultLanguage));
			table = ReadTable(_defaultLanguage);
		}
		if (table == null)
		{
			MLog.LogError(string.Format("StringManager: no string table for '{0}'", lang));
			table = new Dictionary<string, string>();
		}

		_stringTable = table;
	}

	static Dictionary<string, string> ReadTable(string lang)
	{
		Aether.Csv.Table csv;
		try
		{
			csv = new Aether.Csv.Table(string.Format(_tablePathFormat, lang));
		}
		catch (FileNotFoundException)
		{
			return null;
		}

		Dictionary<string, string> table = new Dictionary<string, string>();
		foreach (Aether.Csv.Record record in csv.GetRecords())
		{
			string key = record.GetField("key").Get<string>();
			if (string.IsNullOrEmpty(key))
			{
				continue;
			}
			table[key] = record.GetField("text").Get<string>() ?? string.Empty;
		}
		return table;
	}
}
