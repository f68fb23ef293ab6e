using UnityEngine;

/// <summary>A sprite of a character that faces left or right (ingame_character.FlipSprite): flipping mirrors its x scale.</summary>
public class FlipSprite : MonoBehaviour
{
	bool _flipped;

	public bool IsFlipped { get { return _flipped; } }

	public void Flip(bool flip)
	{
		if (_flipped == flip)
			return;
		_flipped = flip;
		Vector3 scale = transform.localScale;
		scale.x = -scale.x;
		transform.localScale = scale;
	}
}
