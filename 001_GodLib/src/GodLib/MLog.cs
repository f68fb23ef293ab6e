/*
 * Wraps Unity's Debug console with a static logger that can be switched on and off. Every call
 * first builds a prefixed line through MakeLog and, while the application is playing, keeps it in
 * a bounded queue of recent lines, even when output is off. A line reaches the console only if
 * Enable is true (plus LogEnable for the Log category) and, when _filter is non-empty, the
 * formatted line contains it, ignoring case. Turning Enable on replays the queued lines, and
 * LogCritical can also hand the line and a stack trace to a callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace GodLib
{
	public static class MLog
	{
		/// <summary>
		/// Cap on queued lines; once full, the oldest line is dropped for each new one.
		/// </summary>
		const int _maxQueueCount = 40;

		public enum Category
		{
			Log, Info, Error, Warning,
		}

		public struct LogData
		{
			public Category category;
			public string log;

			public LogData(Category category, string log)
			{
				this.category = category;
				this.log = log;
			}
		}

		static bool _enable = false;
		public static bool Enable
		{
			get { return _enable; }
			set
			{
				if (_enable != value)
				{
					_enable = value;

					if (_enable)
					{
						// The replay skips the filter, and shows Log lines only if LogEnable is
						// already true, so set LogEnable before Enable to see them.
						var queueLog = new Queue<LogData> (_QueueLog);
						var en = queueLog.GetEnumerator ();
						while (en.MoveNext ()) {
							var data = en.Current;
							switch (data.category) {
							case Category.Log:
								if (LogEnable) {
									Debug.Log (data.log);
								}
								break;
							case Category.Info:
								Debug.Log (data.log);
								break;
							case Category.Error:
								Debug.LogError (data.log);
								break;
							case Category.Warning:
								Debug.LogWarning (data.log);
								break;
							}
						}
					}
				}
			}
		}

		static bool _logEnable = false;
		public static bool LogEnable
		{
			get { return _logEnable; }
			set
			{
				if (_logEnable != value)
				{
					_logEnable = value;
				}
			}
		}

		static StringBuilder _sb = new StringBuilder();
		public static string _filter = "";
		static bool _useFrameCount = true;

		/// <summary>
		/// Clears and reuses the shared _sb, then returns the line as a string.
		/// </summary>
		static string MakeLog(object message, Category category)
		{
			_sb.Length = 0;

			if (_useFrameCount)
			{
				// Category comes first. For example, Info at frame 300 and 12.3456 seconds gives
				// "[Info] [12:03:45.120] [300:12.346] hello".
				_sb.AppendFormat("[{4}] [{0}] [{1}:{2:.000}] {3}", getTimestamp(), Time.frameCount, Time.realtimeSinceStartup, message, category.ToString());
			}
			else
			{
				// Gives "[12:03:45.120] hello", with no category or frame.
				_sb.AppendFormat("[{1}] {0}", getTimestamp(), message, category.ToString());
			}

			if (Application.isPlaying)
			{
				// Dequeue before Enqueue keeps the count at 40 or below.
				if (_QueueLog.Count >= _maxQueueCount)
				{
					_QueueLog.Dequeue();
				}

				_QueueLog.Enqueue(new LogData(category, _sb.ToString()));
			}
			return _sb.ToString();
		}

		public static Queue<LogData> _QueueLog = new Queue<LogData>();


		static string getTimestamp()
		{
			return System.DateTime.Now.ToString("HH:mm:ss.fff");
		}

		public static void LogInfo(object message)
		{
			var msg = MakeLog(message, Category.Info);
			// The filter is matched against the whole prefixed line, so a filter of "info" passes
			// every Info message.
			if (!Enable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			Debug.Log(msg);
		}

		public static void LogInfoFormat(string format, params object[] args)
		{
			var msg = MakeLog(string.Format(format, args), Category.Info);
			if (!Enable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			// The console gets the text built from format and args, without the MakeLog prefix.
			Debug.LogFormat(format, args);
		}

		public static void Log(object message)
		{
			var msg = MakeLog(message, Category.Log);
			// Log-category output needs LogEnable as well as Enable.
			if (!Enable || !LogEnable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			Debug.Log(msg);
		}

		public static void LogFormat(string format, params object[] args)
		{
			var msg = MakeLog(string.Format(format, args), Category.Log);
			if (!Enable || !LogEnable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			Debug.LogFormat(format, args);
		}

		public static void LogError(object message)
		{
			var msg = MakeLog(message, Category.Error);
			if (!Enable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			Debug.LogError(msg);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			var msg = MakeLog(string.Format(format, args), Category.Error);
			if (!Enable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			Debug.LogErrorFormat(format, args);
		}

		public static void LogWarning(object message)
		{
			var msg = MakeLog(message, Category.Warning);
			if (!Enable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			Debug.LogWarning(msg);
		}

		public static void LogWarning(object message, UnityEngine.Object context)
		{
			var msg = MakeLog(message, Category.Warning);
			if (!Enable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			Debug.LogWarning(msg, context);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			var msg = MakeLog(string.Format(format, args), Category.Warning);
			if (!Enable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			Debug.LogWarningFormat(format, args);
		}

		public delegate void CbWriteCriticalLog(string log, string stackTrace);
		/// <summary>
		/// Called only by LogCritical, with the prefixed line and the trimmed stack trace.
		/// </summary>
		public static CbWriteCriticalLog _cbWriteCriticalLog = null;

		public static void LogCritical(object message)
		{
			// Queued under Error, so a replay shows it as an error.
			var msg = MakeLog(message, Category.Error);
			if (!Enable || (_filter.Length > 0 && !msg.ToLower().Contains(_filter.ToLower())))
			{
				return;
			}

			var stackTrace = UnityEngine.StackTraceUtility.ExtractStackTrace ();
			if(!string.IsNullOrEmpty(stackTrace))
			{
				// Cuts off everything up to the first newline; with no newline, IndexOf gives -1,
				// so the whole trace is kept.
				stackTrace = stackTrace.Substring (stackTrace.IndexOf ("\n") + 1);

				if (_cbWriteCriticalLog != null) {
					_cbWriteCriticalLog (msg, stackTrace);
				}
			}

			Debug.LogError(msg);
		}
	}
}
