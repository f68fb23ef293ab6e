using UnityEngine;

/// <summary>
/// The screen-wide touch area behind an opened skill card (SkillCardHud "Empty_Click"): a touch beside the card
/// puts it back into the deck.
/// </summary>
public class Empty_Click : MonoBehaviour
{
	SkillCardHud _skillHud = null;

	public SkillCardHud SkilldHud
	{
		get { return _skillHud; }
		set { _skillHud = value; }
	}

	void OnClick()
	{
		if (_skillHud != null)
			_skillHud.Empty_Click();
	}
}
