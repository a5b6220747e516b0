/*
 * Plays the game's sounds through two AudioSources on one GameObject that DontDestroyOnLoad
 * keeps across scenes: one loops the background music, the other plays effects one-shot, so
 * effects overlap. Clips load from Resources/Audio/<name>. A role's own sound is the clip
 * <RoleType>_<MusicType>, e.g. Tomato_Die; when a role has none, the plain <MusicType> clip
 * plays. SetBGM and SetSound mute or unmute the two sources; the music keeps its place while
 * muted.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : IManager
{
	private const string AudioPath = "Audio/";
	private GameObject audioObj;
	private AudioSource bgmSource;
	private AudioSource effectSource;
	/// <summary>
	/// 已加载的音频, 没有的音频存null
	/// </summary>
	private Dictionary<string, AudioClip> _dictClip = new Dictionary<string, AudioClip>();

	public override void OnInit()
	{
		audioObj = new GameObject("AudioManager");
		Object.DontDestroyOnLoad(audioObj);
		bgmSource = audioObj.AddComponent<AudioSource>();
		bgmSource.loop = true;
		effectSource = audioObj.AddComponent<AudioSource>();
		effectSource.loop = false;
	}

	public override void OnRelease()
	{
		if (audioObj != null)
		{
			Object.Destroy(audioObj);
		}
		_dictClip.Clear();
	}

	/// <summary>
	/// 播放背景音乐(循环), 正在播放同一首时不重新开始
	/// </summary>
	public void PlayBGAudio(MusicType musicType)
	{
		AudioClip clip = LoadClip(musicType.ToString());
		if (clip == null || bgmSource.clip == clip)
		{
			return;
		}
		bgmSource.clip = clip;
		bgmSource.Play();
	}

	/// <summary>
	/// 播放音效
	/// </summary>
	public void PlayAudioEffect(MusicType musicType)
	{
		PlayEffect(LoadClip(musicType.ToString()));
	}

	/// <summary>
	/// 播放某个角色自己的音效, 没有就播放通用的音效
	/// </summary>
	public void PlayAudioEffect(MusicType musicType, RoleType roleType)
	{
		AudioClip clip = LoadClip(roleType + "_" + musicType);
		if (clip == null)
		{
			clip = LoadClip(musicType.ToString());
		}
		PlayEffect(clip);
	}

	/// <summary>
	/// 背景音乐开关
	/// </summary>
	public void SetBGM(bool isOn)
	{
		bgmSource.mute = !isOn;
	}

	/// <summary>
	/// 音效开关
	/// </summary>
	public void SetSound(bool isOn)
	{
		effectSource.mute = !isOn;
	}

	private void PlayEffect(AudioClip clip)
	{
		if (clip == null)
		{
			return;
		}
		effectSource.PlayOneShot(clip);
	}

	private AudioClip LoadClip(string clipName)
	{
		AudioClip clip;
		if (!_dictClip.TryGetValue(clipName, out clip))
		{
			clip = Resources.Load<AudioClip>(AudioPath + clipName);
			_dictClip.Add(clipName, clip);
		}
		return clip;
	}
}
