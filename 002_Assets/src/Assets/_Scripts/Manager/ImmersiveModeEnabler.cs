using UnityEngine;

/// <summary>Hides Android's soft navigation bar while the game runs, and again when the game comes back to front.</summary>
public class ImmersiveModeEnabler : MonoBehaviour
{
	void Awake()
	{
		Screen.fullScreen = true;
	}

	void OnApplicationFocus(bool focus)
	{
		if (focus)
			Screen.fullScreen = true;
	}
}
