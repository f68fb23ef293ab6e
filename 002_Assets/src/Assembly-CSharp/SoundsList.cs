using UnityEngine;

/// <summary>
/// A list of sounds set on an object (the skill card deck, a character): PlaySoundInOrder plays the next one,
/// from the first again after the last; PlaySoundOnIndex plays the one at the index.
/// </summary>
public class SoundsList : MonoBehaviour
{
	public string[] _soundNames = new string[0];

	int _nextIndex = 0;

	public void PlaySoundInOrder()
	{
		if (_soundNames == null || _soundNames.Length == 0)
			return;

		if (_nextIndex >= _soundNames.Length)
			_nextIndex = 0;

		SoundManager.instance.Play(new SoundInfo { soundName = _soundNames[_nextIndex], isBGM = false });
		_nextIndex = (_nextIndex + 1) % _soundNames.Length;
	}

	public void PlaySoundOnIndex(int index)
	{
		if (_soundNames == null || index < 0 || index >= _soundNames.Length)
			return;

		SoundManager.instance.Play(new SoundInfo { soundName = _soundNames[index], isBGM = false });
	}
}
