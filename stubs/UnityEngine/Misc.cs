// Stand-in of small Unity helpers: StackTraceUtility, AndroidJavaObject/AndroidJavaClass (no Java here: calls
// are logged and answer defaults), and the UnityEngine.UI / UnityEngine.Events namespaces the files import.
using System;

namespace UnityEngine
{
	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}

	public class AndroidJavaObject
	{
		protected readonly string _className;
		public AndroidJavaObject(string className, params object[] args) { _className = className; Debug.Log("[AndroidJavaObject] new " + className); }
		public void Call(string methodName, params object[] args) { Debug.Log("[AndroidJavaObject] " + _className + "." + methodName); }
		public T GetStatic<T>(string fieldName) { Debug.Log("[AndroidJavaObject] " + _className + "." + fieldName); return default(T); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.UI
{
	// The files import this namespace but use none of its types.
	static class NamespaceMarker { }
}

namespace UnityEngine.Events
{
	// The files import this namespace but use none of its types.
	static class NamespaceMarker { }
}
