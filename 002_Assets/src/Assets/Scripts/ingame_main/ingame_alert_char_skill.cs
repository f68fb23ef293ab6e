using UnityEngine;

/// <summary>The alert of a character's skill (INGAME_ALERT_CHAR_SKILL): takes the colours of the character's HUD.</summary>
public class ingame_alert_char_skill : MonoBehaviour
{
	CHARACTER_HUD_COLORSET _colorset;

	public CHARACTER_HUD_COLORSET Colorset { get { return _colorset; } }

	public void SetColor(CHARACTER_HUD_COLORSET colorset)
	{
		_colorset = colorset;
	}
}
