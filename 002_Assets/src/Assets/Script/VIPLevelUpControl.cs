/*
 * Copies the three public fill amounts onto the matching card textures every frame, skipping any
 * card left unassigned; OnLevelChange forwards to an optional callback.
 */
using UnityEngine;

public class VIPLevelUpControl : MonoBehaviour {
	public UITexture _Card1;
	public UITexture _Card2;
	public UITexture _Card3;

	/// <summary>
	/// NonSerialized keeps the delegate out of Unity serialization, so it can only be set from
	/// code.
	/// </summary>
	[System.NonSerialized]
	public System.Action _OnEventLevelChangeCb = null;

	public float _FillAmount1 = 1.0f;
	public float _FillAmount2 = 1.0f;
	public float _FillAmount3 = 1.0f;

	public void OnLevelChange()
	{
		if(_OnEventLevelChangeCb != null)
		{
			_OnEventLevelChangeCb();
		}
	}

	void Update()
	{
		if(_Card1 != null)
		{
			_Card1.fillAmount = _FillAmount1;
		}
		if(_Card2 != null)
		{
			_Card2.fillAmount = _FillAmount2;
		}
		if(_Card3 != null)
		{
			_Card3.fillAmount = _FillAmount3;
		}
	}
}
