using UnityEngine;

/// <summary>
/// The far end of the slingshot's pull (the "EndPoint" object of the dice button): a press and release there
/// go to UISlingShotButton.OnEndMouseDown / OnEndMouseUp.
/// </summary>
public class SlingShotEndPoint : MonoBehaviour
{
	UISlingShotButton _button = null;

	public void Initialize(UISlingShotButton button)
	{
		_button = button;
	}

	void OnPress(bool isPressed)
	{
		if (_button == null)
			return;

		if (isPressed)
			_button.OnEndMouseDown();
		else
			_button.OnEndMouseUp();
	}
}
