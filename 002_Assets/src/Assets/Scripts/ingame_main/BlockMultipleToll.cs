using System.Collections;
using UnityEngine;

/// <summary>
/// The toll multiplier mark on a block (INGAME_EFFECT_MULTIPLE_PRICE under the block's building mount): shown while
/// the block's buffs multiply its toll, with the multiplier ("x2") on its label.
/// </summary>
public class BlockMultipleToll : MonoBehaviour
{
	public ingame_main.Block Owner;

	bool _shown;
	double _shownValue = 1.0;

	/// <summary>The block is owned and its buffs multiply its toll.</summary>
	public bool IsEnableActive()
	{
		return Owner != null && !Owner.IsEmpty() && Owner.GetMultiplyValue(false) > 1.0;
	}

	public double ShownValue { get { return _shownValue; } }

	public IEnumerator Show(bool show, bool animation = true)
	{
		_shown = show;
		if (show)
			RefreshLabel();
		gameObject.SetActive(show);
		if (animation)
			yield return null;
	}

	/// <summary>The multiplier changed while shown: the label follows.</summary>
	public IEnumerator OnChangeMultiplyBlockToll()
	{
		if (!_shown)
			yield return Show(true);
		else
			RefreshLabel();
		yield return null;
	}

	public void Clear()
	{
		_shown = false;
		_shownValue = 1.0;
		gameObject.SetActive(false);
	}

	void RefreshLabel()
	{
		_shownValue = Owner != null ? Owner.GetMultiplyValue(false) : 1.0;
		UILabel label = GetComponentInChildren<UILabel>(true);
		if (label != null)
			label.text = "x" + (System.Math.Round(_shownValue * 10) / 10).ToString();
	}
}
