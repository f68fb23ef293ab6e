/*
 * Runs the game's audio as a singleton that is created on first access and kept across scene
 * loads. It keeps one Sound channel each for BGM, SFX and Voice, plus a set of looping effect
 * AudioSources keyed by name. Awake loads the mixer, binds each channel to its mixer group, places
 * itself under a shared ControllerBase object, and only then reads the mute settings from
 * PlayerPrefs. Effects can be muted in two ways, by a forced flag or by a retain counter, and each
 * change reaches the channels through UpdateVolume. Play and the preload methods choose a channel
 * and may rewrite the clip path to a language folder or the local folder before loading.
 */
using UnityEngine;
using System.Collections.Generic;
using GodLib;

public class SoundManager : MonoBehaviour    
{
	public enum SoundType
	{
		BGM,
		SFX,
		Voice,	
	}

	public const string MixerGroupNameMaster	= "Master"	;
	public const string MixerGroupNameSFX		= "SFX"		;
	public const string MixerGroupNameVoice		= "Voice"	;
	public const string MixerGroupNameBGM		= "BGM"		;

	/// <summary>
	/// The first read builds a container GameObject that is kept across scene loads and adds this
	/// component to it, so Awake runs during that first access. Later reads return the same
	/// component.
	/// </summary>
	static SoundManager 		_instance 					= null;	public static SoundManager instance { get { if(_instance == null) {GameObject go = new GameObject();go.name = "SoundManagerContainer";DontDestroyOnLoad(go);_instance = go.AddComponent(typeof(SoundManager)) as SoundManager;} return _instance;} }
	Dictionary<SoundType, Sound> soundMap = new Dictionary<SoundType, Sound>();
	/// <summary>
	/// Filled in Awake from the mixer's groups and keyed by group name. Lookups for BGM, SFX and
	/// Voice have no fallback, so those groups must exist.
	/// </summary>
	Dictionary<string, UnityEngine.Audio.AudioMixerGroup> _mixerGroupMap = new Dictionary<string, UnityEngine.Audio.AudioMixerGroup>();
	/// <summary>
	/// Looping effects keyed by clip name. Each entry owns a child GameObject that ClearEffectSound
	/// destroys.
	/// </summary>
	Dictionary<string, AudioSource> _effectLoopSoundMap = new Dictionary<string, AudioSource>();
	private bool _muteBGM;
	public bool _MuteBGM
	{
		get {return _muteBGM;}
		set
		{
			_muteBGM = value;
			UpdateVolume(SoundType.BGM);
		}
	}

	private bool _muteEffectSoundForced;
	/// <summary>
	/// Counts MuteEffectRetain calls that have not been released. Effects stay muted while it is
	/// above zero, whatever the forced flag says.
	/// </summary>
	private int _muteEffectRetainCnt;
	public bool _MuteEffectSoundForced
	{
		get {return _muteEffectSoundForced;}
		set
		{
			_muteEffectSoundForced = value;
			UpdateVolume(SoundType.SFX);
			UpdateVolume(SoundType.Voice);
		}
	}
	public bool IsMuteEffectSound
	{
		get
		{
			// Effects are muted if either source asks for it. For example, with the forced flag
			// false and a count of 2, effects stay muted until two releases.
			return _muteEffectSoundForced || _muteEffectRetainCnt > 0;
		}
	}
	public void MuteEffectRetain()
	{
		_muteEffectRetainCnt++;
		UpdateVolume(SoundType.SFX);
		UpdateVolume(SoundType.Voice);
	}
	public void MuteEffectRelease()
	{
		// The guard keeps the count from going below zero, so an extra release does nothing.
		if (_muteEffectRetainCnt > 0)
		{
			_muteEffectRetainCnt--;
			UpdateVolume(SoundType.SFX);
			UpdateVolume(SoundType.Voice);
		}
	}
	/// <summary>
	/// Resets the count without refreshing the channels. The new state takes effect at the next
	/// UpdateVolume or Play.
	/// </summary>
	public void CearMuteEffectRetainCnt()
	{
		_muteEffectRetainCnt = 0;
	}
	
	void Awake()
	{
		UnityEngine.Audio.AudioMixer mixer = ResourceManager.Load<UnityEngine.Audio.AudioMixer>("ExcludeAssetBundle/Sound/AudioMixer/AM_Default");
		if (mixer)
		{
			// FindMatchingGroups on the Master path returns Master and the groups nested under it,
			// and each group is stored under its own name.
			var mixerGroupList = mixer.FindMatchingGroups(MixerGroupNameMaster);
			foreach (var mixerGroup in mixerGroupList)
			{
				_mixerGroupMap[mixerGroup.name] = mixerGroup;
				MLog.LogFormat("SoundManager load SoundGroup({0})", mixerGroup.name);
			}
		}

		GameObject bgmGameObject = new GameObject(MixerGroupNameBGM);
		bgmGameObject.transform.parent = transform;
		soundMap[SoundType.BGM] = bgmGameObject.AddComponent<Sound>();
		// The map indexer has no fallback, so this throws if the mixer failed to load or has no
		// BGM group.
		soundMap[SoundType.BGM]._AudioMixGroup = _mixerGroupMap[MixerGroupNameBGM];
		if (_MuteBGM)
		{
			soundMap[SoundType.BGM].Mute();
		}

		GameObject sfxGameObject = new GameObject("SFXSound");
		sfxGameObject.transform.parent = transform;
		soundMap[SoundType.SFX] = sfxGameObject.AddComponent<Sound>();
		soundMap[SoundType.SFX]._AudioMixGroup = _mixerGroupMap[MixerGroupNameSFX];
		if (_MuteEffectSoundForced)
		{
			soundMap[SoundType.SFX].Mute();
		}

		GameObject voiceGameObject = new GameObject("VoiceSound");
		voiceGameObject.transform.parent = transform;
		soundMap[SoundType.Voice] = voiceGameObject.AddComponent<Sound>();
		soundMap[SoundType.Voice]._AudioMixGroup = _mixerGroupMap[MixerGroupNameVoice];
		if (_MuteEffectSoundForced)
		{
			soundMap[SoundType.Voice].Mute();
		}

		// Reuses an existing ControllerBase if one is found. A new one is kept across scene loads,
		// and its transform is reset to identity either way.
		GameObject _controllerBase = GameObject.Find("ControllerBase");
		if (_controllerBase == null)
		{
			_controllerBase = new GameObject("ControllerBase");
			DontDestroyOnLoad(_controllerBase);
		}
		_controllerBase.transform.localPosition = Vector3.zero;
		_controllerBase.transform.localScale = Vector3.one;
		_controllerBase.transform.localRotation = Quaternion.identity;

		transform.parent = _controllerBase.transform;
		// Runs last so the mute setters find channels already in soundMap, because UpdateVolume
		// indexes them directly.
		CheckPlayerPrefs();
	}

	/// <summary>
	/// プレイヤーの環境設定チェック. 
	/// </summary>
	public void CheckPlayerPrefs()
	{
		MLog.Log("BGMSet:" + PlayerPrefs.GetInt("BGMSet"));
		// Any nonzero stored value means muted. A missing key reads as 0 and leaves sound on.
		_MuteBGM = (PlayerPrefs.GetInt("BGMSet") == 0) ? false : true;
		_MuteEffectSoundForced = (PlayerPrefs.GetInt("SoundSet") == 0) ? false : true;
	}

	public void ClearEffectSound()
	{
		soundMap[SoundType.SFX].Clear();
		soundMap[SoundType.Voice].Clear();

		// Destroys each looping source's object, then empties the map so no entry refers to a
		// destroyed source.
		var enumSound = _effectLoopSoundMap.GetEnumerator();
		while (enumSound.MoveNext())
		{
			Destroy(enumSound.Current.Value.gameObject);
		}
		_effectLoopSoundMap.Clear();
	}
	/// <summary>
	/// With Resources and a language set, a clip that loads from the language folder is registered
	/// on SFX. Otherwise names containing Voice_ go to Voice from Sound_local and all others to SFX
	/// from Sound. For example, dataName Voice_01 with no language clip gives Sound_local/Voice_01.
	/// </summary>
	public AudioClip PreloadEffectSoundData(string dataName)
	{
		if ( BuildSetting._useResources)
		{
			if( ResourceManager.LangType != ResourceManager.LANGUAGE_TYPE.LT_MAX )
			{
                // For dataName "hit" and a language string L, this builds "Sound_L/hit".
                string path 	= string.Format(string.Format("Sound_{1}/{0}", dataName, ResourceManager.GetLanguage(ResourceManager.LangType)));

				try {
					AudioClip rawClip = ResourceManager.Load(path) as AudioClip;

					if ( rawClip != null )
					{
						// A clip found in the language folder is always registered on the SFX
						// channel, even for voice names.
						return soundMap[SoundType.SFX].AddAudioInfo(path).AudioClip;
					}
					else
					{
						// 現在ボイスだけが言語フォルダではなくlocalフォルダの音源を読み込むため、
						// やむを得ずfound音源を直接パッケージのresourcesフォルダから直接読み込む。
						if( dataName.Contains("Voice_") )
						{
							return soundMap[SoundType.Voice].AddAudioInfo ("Sound_local/" + dataName).AudioClip;
						}
						return soundMap[SoundType.SFX].AddAudioInfo("Sound/" + dataName).AudioClip;
					}
				} catch(System.Exception ex)
				{
					// Any exception here returns null and does not fall back to the default
					// folders.
					MLog.Log("[Error]  " + ex);
					return null;
				}
			}
			// Reached only when the language type is LT_MAX, so no language folder is tried.
			if (dataName.Contains("Voice_"))
			{
				return soundMap[SoundType.Voice].AddAudioInfo ("Sound_local/" + dataName).AudioClip;
			} 
			else
			{
				return soundMap[SoundType.SFX].AddAudioInfo("Sound/" + dataName).AudioClip;
			}

		} else {
			if (dataName.Contains("Voice_"))
			{
				return soundMap[SoundType.Voice].AddAudioInfo ("Sound_local/" + dataName).AudioClip;
			} 
			else
			{
				return soundMap[SoundType.SFX].AddAudioInfo("Sound/" + dataName).AudioClip;
			}
		}
	}

	public void ClearBGMSound()
	{
		soundMap[SoundType.BGM].Clear();
	}
	public AudioClip PreloadBGMSoundData(string dataName)
	{
		return soundMap[SoundType.BGM].AddAudioInfo("Sound/" + dataName).AudioClip;
	}

	/// <summary>
	/// 音量設定. 
	/// 
	/// 0.0〜1.0。
	/// </summary>
	/// <param name="volume">Volume.</param>
	/// <param name="isBGM">If set to <c>true</c> is b.</param>
	public void SetVolume( float volume , bool isBGM = true )
	{
		// Does nothing while the target is muted, and the skipped value is not stored. SFX and
		// Voice always receive the same volume.
		if ( isBGM )
		{
			if ( 	_MuteBGM	) return;
			soundMap[SoundType.BGM]._AudioSource.volume = volume;	
		}
		else {
			if ( 	IsMuteEffectSound	) return;
			soundMap[SoundType.SFX]._AudioSource.volume = volume;
			soundMap[SoundType.Voice]._AudioSource.volume = volume;			
		}
	}

	/// <summary>
	/// Called from the mute setters and retain methods. Both the SFX and Voice cases also set every
	/// looping effect to 0 or 1, which replaces any other volume on those sources.
	/// </summary>
	private void UpdateVolume(SoundType type)
	{
		switch (type)
		{
		case SoundType.BGM:
			{
				if (_MuteBGM)
				{
					soundMap[SoundType.BGM].Mute();
				}
				else
				{
					soundMap[SoundType.BGM].UnMute();
				}
			}
			break;
			
		case SoundType.SFX:
		case SoundType.Voice:
			{
				if( type == SoundType.SFX )
				{
					if (IsMuteEffectSound)
					{
						soundMap[SoundType.SFX].Mute();
					}
					else
					{
						soundMap[SoundType.SFX].UnMute();
					}
				}
				else if( type == SoundType.Voice )
				{
					if (IsMuteEffectSound)
					{
						soundMap[SoundType.Voice].Mute();
					}
					else
					{
						soundMap[SoundType.Voice].UnMute();
					}
				}
				
				var enumSound = _effectLoopSoundMap.GetEnumerator();
				while (enumSound.MoveNext())
				{
					if (IsMuteEffectSound)
					{
						enumSound.Current.Value.volume = 0f;
					}
					else
					{
						enumSound.Current.Value.volume = 1f;
					}
				}
			}
			break;
		default:
			break;
		}
	}
	
	public void BGMPause()
	{
		soundMap[SoundType.BGM].Pause();
	}
	
	public void Play(SoundInfo soundInfo)
	{
		if (soundInfo == null) return;

		// Returns without playing when neither the Resources folder nor cached bundle info is in
		// use, unless the name points inside ExcludeAssetBundle.
		if(
			!BuildSetting._useResources 							//Resoruceフォルダを検索しない環境設定
			&& !ResourceManager._useBundleInfoCacheData 			//AssetBundleを利用する
			&& !soundInfo.soundName.Contains("ExcludeAssetBundle")	//Excludeフォルダの音声
		) return;

		if (soundInfo.isBGM)
		{
			soundMap[SoundType.BGM].Initialize(soundInfo);
			soundMap[SoundType.BGM].Play();
			// Mute is applied after Play, so a muted BGM still starts but stays silent.
			if (_MuteBGM)
			{
				soundMap[SoundType.BGM].Mute();
			}
		}
		else 
		{
			// soundInfo is changed in place. Without Resources, "Sound/hit" becomes
			// "Sound_local/hit" only if Application.dataPath/Resources/Sound_local/hit.wav exists.
			if( !BuildSetting._useResources )
			{
				string path 	= soundInfo.soundName;
				path 			= path.Replace("Sound/", string.Format("Sound_local/"));
				string debugPath 	= string.Format("{0}/Resources/{1}.wav", Application.dataPath, path);
                
				try {
					
					if (System.IO.File.Exists(debugPath))
					{
						soundInfo.soundName = path;
					}
				} catch(System.Exception ex)
				{
					MLog.Log("[Error]  " + ex);
				}

			}
			else
				if( ResourceManager.LangType != ResourceManager.LANGUAGE_TYPE.LT_MAX )
			{
				string path 	= soundInfo.soundName;

				// With a language set, the name is rewritten to the language folder only when a
				// clip actually loads from that path.
				path 			= path.Replace("Sound/", string.Format("Sound_{0}/", ResourceManager.GetLanguage(ResourceManager.LangType)));

				AudioClip rawClip = ResourceManager.Load(path) as AudioClip;
		
				try {
					if (rawClip != null)
					{
						soundInfo.soundName = path;
					}
				} catch(System.Exception ex)
				{
					MLog.Log("[Error]  " + ex);
				}
			}
			
			Sound sound = soundMap[SoundType.SFX];
			// Names containing Voice_ play on the Voice channel. Any remaining "Sound/" prefix
			// becomes "Sound_local/", while a language path such as "Sound_L/" has no "Sound/" and
			// stays as it is.
			if ( soundInfo.soundName.Contains("Voice_"))
			{
				sound = soundMap[SoundType.Voice];
				soundInfo.soundName = soundInfo.soundName.Replace("Sound/", "Sound_local/");
			}
			sound.Initialize(soundInfo);
			// Mute or unmute is set on every call before Play, so the clip follows the current
			// effect mute state.
			if (IsMuteEffectSound)
			{
				sound.Mute();
			}
			else
			{
				sound.UnMute();
			}
			sound.Play();
		}
	}

	public Sound GetSound(SoundType type)
	{
		return soundMap[type];
	}
	public void StopEffect()
	{
		soundMap[SoundType.SFX].Stop();
		soundMap[SoundType.Voice].Stop();
	}
	public void StopBGM()
	{
		soundMap[SoundType.BGM].Stop();
	}
	/// <summary>
	/// Creates a looping source on first use and reuses it afterwards. Its clip loads from the
	/// Sound folder only, with no language or local rewrite, and the first creation plays and stops
	/// once before the final Play.
	/// </summary>
	public void PlayEffectLoopSound(string name)
	{
		AudioSource soundSource = null;
		if (!_effectLoopSoundMap.ContainsKey(name))
		{
			GameObject aSFXGameObject = new GameObject(name);
			aSFXGameObject.transform.parent = transform;
			soundSource	= aSFXGameObject.AddComponent<AudioSource>();

			soundSource.outputAudioMixerGroup	= _mixerGroupMap[MixerGroupNameSFX];
			_effectLoopSoundMap.Add(name, soundSource);
			soundSource.loop					= true;
			soundSource.clip					= ResourceManager.Load(string.Format("Sound/{0}", name)) as AudioClip;
			soundSource.Play();
			soundSource.Stop();
		} else {
			soundSource = _effectLoopSoundMap[name];
		}
		if (IsMuteEffectSound)
		{
			soundSource.volume = 0f;
		}
		else
		{
			soundSource.volume = 1f;
		}

		soundSource.Play();
	}

	/// <summary>
	/// Only looping effects are tracked, so any name not started through PlayEffectLoopSound
	/// returns false.
	/// </summary>
	public bool IsPlaySound(string name)
	{
		AudioSource soundSource = null;
		if (_effectLoopSoundMap.ContainsKey(name))
		{
			soundSource = _effectLoopSoundMap[name];
			return soundSource.isPlaying;
		} 
		return false;
	}

	public void StopEffectLoopSound(string name)
	{
		if (!_effectLoopSoundMap.ContainsKey(name)) return;
		AudioSource soundSource = _effectLoopSoundMap[name];
		soundSource.Stop();
	}
	
	void OnApplicationQuit()
	{
		// Destroys the three channel objects. Looping effect objects are not in soundMap and are
		// not included here.
		foreach( KeyValuePair<SoundType, Sound> kSound in soundMap)
        {
            Destroy(kSound.Value.gameObject);
		}
	}
}
