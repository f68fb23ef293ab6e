using UnityEngine;

/// <summary>
/// The slingshot's grip (the "StartPoint" object of the dice button): a press on it starts pulling,
/// its release fires (UISlingShotButton.OnStartMouseDown / OnStartMouseUp).
/// </summary>
public class SlingShotStartPoint : MonoBehaviour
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
			_button.OnStartMouseDown();
		else
			_button.OnStartMouseUp();
	}
}
