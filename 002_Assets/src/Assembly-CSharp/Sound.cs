using System.Collections;
using System.Collections.Generic;
using GodLib;
using UnityEngine;

/// <summary>
/// One sound channel of the SoundManager (BGM, SFX or Voice): an AudioSource sent to a mixer group, the clips the
/// channel has loaded (AddAudioInfo), and the playing of SoundInfos. A sound waits waitSecond before it starts;
/// isFadeOut fades the sound playing now out over fadeDuration before the new one replaces it; isNext waits for the
/// sound playing now to end instead of replacing it. A BGM loops while nothing waits after it; when a sound ends
/// and nothing waits, the channel's clip is emptied. The object is named after the sound it plays.
/// </summary>
public class Sound : MonoBehaviour
{
	public class AudioInfo
	{
		public string _Path;
		public AudioClip AudioClip;
	}

	AudioSource _audioSource;
	Dictionary<string, AudioInfo> _audioInfoMap = new Dictionary<string, AudioInfo>();
	Queue<SoundInfo> _nextQueue = new Queue<SoundInfo>();
	SoundInfo _soundInfo;
	bool _paused;

	public AudioSource _AudioSource
	{
		get
		{
			if (_audioSource == null)
			{
				_audioSource = GetComponent<AudioSource>();
				if (_audioSource == null)
					_audioSource = gameObject.AddComponent<AudioSource>();
				_audioSource.loop = false;
			}
			return _audioSource;
		}
	}

	public UnityEngine.Audio.AudioMixerGroup _AudioMixGroup
	{
		get { return _AudioSource.outputAudioMixerGroup; }
		set { _AudioSource.outputAudioMixerGroup = value; }
	}

	bool IsBusy
	{
		get { return _paused || _AudioSource.isPlaying || CoroutineEx.IsCoroutineEx(this); }
	}

	/// <summary>Loads the clip at the path once and keeps it.</summary>
	public AudioInfo AddAudioInfo(string path)
	{
		AudioInfo info;
		if (_audioInfoMap.TryGetValue(path, out info) && info.AudioClip != null)
			return info;

		info = new AudioInfo();
		info._Path = path;
		info.AudioClip = ResourceManager.Load<AudioClip>(path);
		if (info.AudioClip == null)
			MLog.LogWarning("Sound: no clip at " + path);
		_audioInfoMap[path] = info;
		return info;
	}

	/// <summary>Takes the sound that the next Play plays.</summary>
	public void Initialize(SoundInfo soundInfo)
	{
		_soundInfo = soundInfo;
		if (soundInfo != null)
			AddAudioInfo(soundInfo.soundName);
	}

	public void Play()
	{
		SoundInfo info = _soundInfo;
		_soundInfo = null;
		if (info == null)
			return;

		if (info.isNext && IsBusy)
		{
			_nextQueue.Enqueue(info);
			_AudioSource.loop = false;
			if (!CoroutineEx.IsCoroutineEx(this))
				this.StartCoroutineEx("CoPlay", new object[] { null });
			return;
		}

		CoroutineEx.StopAllCoroutineEx(this);
		_nextQueue.Clear();
		_paused = false;
		this.StartCoroutineEx("CoPlay", new object[] { info });
	}

	IEnumerator CoPlay(SoundInfo info)
	{
		if (info != null)
		{
			if (info.isFadeOut && _AudioSource.isPlaying)
				yield return CoFadeOut(info.fadeDuration);
			else
				_AudioSource.Stop();

			if (info.waitSecond > 0f)
				yield return new WaitForSeconds(info.waitSecond);

			StartClip(info);
		}

		while (true)
		{
			if (_AudioSource.loop && _nextQueue.Count == 0)
				yield break;

			while (_paused || _AudioSource.isPlaying)
				yield return null;

			if (_nextQueue.Count == 0)
				break;

			SoundInfo next = _nextQueue.Dequeue();
			if (next.waitSecond > 0f)
				yield return new WaitForSeconds(next.waitSecond);
			StartClip(next);
		}

		_AudioSource.clip = null;
	}

	IEnumerator CoFadeOut(float duration)
	{
		float volume = _AudioSource.volume;
		for (float t = 0f; t < duration; t += Time.deltaTime)
		{
			_AudioSource.volume = volume * (1f - t / duration);
			yield return null;
		}
		_AudioSource.Stop();
		_AudioSource.volume = volume;
	}

	void StartClip(SoundInfo info)
	{
		name = info.soundName;
		_AudioSource.clip = AddAudioInfo(info.soundName).AudioClip;
		_AudioSource.loop = info.isBGM && _nextQueue.Count == 0;
		_AudioSource.Play();
	}

	public void Mute()
	{
		_AudioSource.mute = true;
	}

	public void UnMute()
	{
		_AudioSource.mute = false;
	}

	public void Pause()
	{
		_paused = true;
		_AudioSource.Pause();
	}

	public void Stop()
	{
		CoroutineEx.StopAllCoroutineEx(this);
		_nextQueue.Clear();
		_soundInfo = null;
		_paused = false;
		_AudioSource.Stop();
		_AudioSource.loop = false;
		_AudioSource.clip = null;
	}

	/// <summary>Stops the channel and lets go of the clips it has loaded.</summary>
	public void Clear()
	{
		Stop();
		_audioInfoMap.Clear();
	}
}
