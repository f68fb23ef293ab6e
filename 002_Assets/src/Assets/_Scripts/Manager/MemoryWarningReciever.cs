using UnityEngine;

/// <summary>Receives the device's low-memory warning (a message from the native side) and frees what can be freed.</summary>
public class MemoryWarningReciever : MonoBehaviour
{
	public void OnReceivedMemoryWarning(string message)
	{
		GodLib.MLog.LogWarning("MemoryWarning : " + message);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
