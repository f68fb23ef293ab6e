// Stand-in of Unity's sound (AudioClip, AudioSource, Audio.AudioMixer/AudioMixerGroup): keeps the state
// (clip, volume, loop, playing until the clip's length has passed) and plays nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		float _startTime;
		bool _playing, _paused;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

		public bool isPlaying
		{
			get
			{
				if (!_playing || _paused) return false;
				if (loop && clip != null && clip.length > 0f) return true;
				float len = clip != null ? clip.length : 0f;
				if (Time.time - _startTime >= len) _playing = false;
				return _playing;
			}
		}
		public void Play() { _startTime = Time.time; _playing = clip != null; _paused = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void Stop() { _playing = false; _paused = false; }
		public void Pause() { _paused = true; }
		public void UnPause() { _paused = false; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		internal string path;
	}

	/// <summary>
	/// A mixer: the asset is not in the repository, so a loaded mixer holds only its "Master" group; the host adds
	/// the groups the game's mixer had (e.g. "Master/BGM") with AddGroup.
	/// </summary>
	public class AudioMixer : Object
	{
		readonly List<AudioMixerGroup> _groups = new List<AudioMixerGroup>();
		public AudioMixer() { AddGroup("Master"); }

		public AudioMixerGroup AddGroup(string path)
		{
			var g = _groups.FirstOrDefault(x => x.path == path);
			if (g != null) return g;
			g = new AudioMixerGroup { name = path.Substring(path.LastIndexOf('/') + 1), path = path };
			_groups.Add(g);
			return g;
		}
		/// <summary>Groups whose path starts with the sub-path.</summary>
		public AudioMixerGroup[] FindMatchingGroups(string subPath)
		{
			if (string.IsNullOrEmpty(subPath)) return _groups.ToArray();
			return _groups.Where(g => g.path.StartsWith(subPath, StringComparison.OrdinalIgnoreCase)).ToArray();
		}
	}
}
