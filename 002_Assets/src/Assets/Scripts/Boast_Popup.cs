using UnityEngine;

/// <summary>The popup that shows the player's best record to share: its picture is taken from the screen,
/// then ScreenshotController shares it and closes the popup.</summary>
public class Boast_Popup : POPUP_Base
{
	public Texture2D TakeScreenshot()
	{
		return ScreenCapture.Capture();
	}

	void OnButton_btn_share(GameObject go)
	{
		Singleton<ScreenshotController>.instance._Take = true;
	}

	void OnButton_btn_close(GameObject go)
	{
		Singleton<ScreenshotController>.instance._ClosePopup = true;
	}
}
