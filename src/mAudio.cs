/*
 * Owns four AudioSource components on mResource.Instance's game object: a general playback source,
 * a BGM source with a separate intro source, and a one-shot effects source. Volumes come from the
 * mode settings through mUtil.TransVolumeFloat, both at construction and in setAudioVolume.
 * Playback looks clips up by name in mResource.Asset.audios and returns silently when the name is
 * missing or null, so clips must be loaded there first. chkAudioSource is called by mAsset before
 * it drops a clip, so no source keeps playing it.
 */
using System.Collections;
using UnityEngine;

public class mAudio
{
	public enum AudioType
	{
		Source,
		BGM,
		Shot
	}

	public AudioSource audioShot;

	public AudioSource audioSource;

	public AudioSource audioBGM;

	public AudioSource audioBGMIntro;

	public mAudio()
	{
		if (audioSource == null)
		{
			audioSource = mResource.Instance.gameObject.AddComponent<AudioSource>();
			audioSource.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.PlayVolume, mResource.Mode.setting.SoundMute);
			audioSource.playOnAwake = false;
			audioSource.Stop();
		}
		if (audioBGM == null)
		{
			audioBGM = mResource.Instance.gameObject.AddComponent<AudioSource>();
			audioBGM.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute);
			audioBGM.playOnAwake = false;
			audioBGM.Stop();
			// The intro source is created together with the BGM source and uses the same BGM
			// volume.
			audioBGMIntro = mResource.Instance.gameObject.AddComponent<AudioSource>();
			audioBGMIntro.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute);
			audioBGMIntro.playOnAwake = false;
			audioBGMIntro.Stop();
		}
		if (audioShot == null)
		{
			audioShot = mResource.Instance.gameObject.AddComponent<AudioSource>();
			audioShot.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.SEVolume, mResource.Mode.setting.SoundMute);
			audioShot.playOnAwake = false;
			audioShot.Stop();
		}
	}

	public void chkAudioSource(AudioClip clip)
	{
		if (audioSource != null && audioSource.clip != null && audioSource.clip.Equals(clip))
		{
			audioSource.Stop();
			audioSource.clip = null;
		}
		// This branch is taken only when the main BGM clip matches. The intro source is then
		// stopped as well, even if it holds a different clip, and a match on the intro alone is
		// not cleared.
		if (audioBGM != null && audioBGM.clip != null && audioBGMIntro != null && audioBGM.clip.Equals(clip))
		{
			audioBGM.Stop();
			audioBGM.clip = null;
			audioBGMIntro.Stop();
			audioBGMIntro.clip = null;
		}
		if (audioShot != null && audioShot.clip != null && audioShot.clip.Equals(clip))
		{
			audioShot.Stop();
			audioShot.clip = null;
		}
	}

	public void setAudioVolume()
	{
		if (audioSource != null)
		{
			audioSource.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.PlayVolume, mResource.Mode.setting.SoundMute);
		}
		if (audioBGM != null && audioBGMIntro != null)
		{
			audioBGM.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute);
			audioBGMIntro.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.BGMVolume, mResource.Mode.setting.SoundMute);
		}
		if (audioShot != null)
		{
			audioShot.volume = mUtil.TransVolumeFloat(mResource.Mode.setting.SEVolume, mResource.Mode.setting.SoundMute);
		}
	}

	public void audioPlay(string clipName, AudioType audioType, double seekTime, double delayTime)
	{
		// In the Source branch, seekTime in seconds is turned into samples; 1.5 s at 44100 Hz
		// gives timeSamples 66150. BGM ignores seekTime and Shot ignores both times. Shot uses
		// PlayOneShot, so overlapping effects do not cut each other off.
		if (!mResource.Asset.audios.ContainsKey(clipName) || mResource.Asset.audios[clipName] == null)
		{
			return;
		}
		if (audioType == AudioType.Source)
		{
			audioSource.bypassEffects = (audioSource.bypassListenerEffects = (audioSource.bypassReverbZones = true));
			audioSource.clip = mResource.Asset.audios[clipName];
			audioSource.loop = false;
			audioSource.PlayScheduled(delayTime);
			audioSource.timeSamples = (int)(seekTime * (double)mResource.Asset.audios[clipName].frequency);
		}
		else if (audioType == AudioType.BGM)
		{
			audioBGM.bypassEffects = (audioBGM.bypassListenerEffects = (audioBGM.bypassReverbZones = true));
			audioBGM.clip = mResource.Asset.audios[clipName];
			audioBGM.loop = false;
			audioBGM.PlayScheduled(delayTime);
		}
		else if (audioType == AudioType.Shot)
		{
			audioShot.PlayOneShot(mResource.Asset.audios[clipName]);
		}
	}

	/// <summary>
	/// Overloads fill in defaults: Shot when no type is given, Source when only times are given,
	/// and 0 for each missing time.
	/// </summary>
	public void audioPlay(string clipName)
	{
		audioPlay(clipName, AudioType.Shot, 0.0, 0.0);
	}

	public void audioPlay(string clipName, AudioType audioType)
	{
		audioPlay(clipName, audioType, 0.0, 0.0);
	}

	public void audioPlay(string clipName, double delayTime)
	{
		audioPlay(clipName, AudioType.Source, 0.0, delayTime);
	}

	public void audioPlay(string clipName, AudioType audioType, double seekTime)
	{
		audioPlay(clipName, audioType, seekTime, 0.0);
	}

	public void audioPlay(string clipName, double seekTime, double delayTime)
	{
		audioPlay(clipName, AudioType.Source, seekTime, delayTime);
	}

	/// <summary>
	/// Both clips must be cached, or nothing plays. The loop is scheduled at now + intro length +
	/// delay so it starts as the intro ends; with a 0.5 s delay and a 4 s intro, the intro starts
	/// at now+0.5 and the loop at now+4.5. Both stay muted for two frames, then the loop's time is
	/// reset and they are unmuted.
	/// </summary>
	public IEnumerator bgmPlay(string clipName, string introName, double delayTime)
	{
		if (!mResource.Asset.audios.ContainsKey(clipName) || mResource.Asset.audios[clipName] == null)
		{
			yield break;
		}
		if (!mResource.Asset.audios.ContainsKey(introName) || mResource.Asset.audios[introName] == null)
		{
			yield break;
		}
		audioBGM.clip = mResource.Asset.audios[clipName];
		audioBGM.loop = true;
		audioBGMIntro.clip = mResource.Asset.audios[introName];
		audioBGMIntro.loop = false;
		audioBGMIntro.time = 0f;
		audioBGM.mute = true;
		audioBGMIntro.mute = true;
		audioBGMIntro.PlayScheduled((double)AudioSettings.dspTime + delayTime);
		audioBGM.PlayScheduled((double)AudioSettings.dspTime + (double)mResource.Asset.audios[introName].length + delayTime);
		yield return null;
		yield return null;
		audioBGM.time = 0f;
		audioBGM.mute = false;
		audioBGMIntro.mute = false;
	}

	/// <summary>
	/// Any type other than Source or BGM reports the shot source.
	/// </summary>
	public bool isPlaying(AudioType audioType)
	{
		if (audioType == AudioType.Source)
		{
			return audioSource.isPlaying;
		}
		if (audioType == AudioType.BGM)
		{
			return audioBGM.isPlaying;
		}
		return audioShot.isPlaying;
	}

	public bool isPlaying()
	{
		return isPlaying(AudioType.Source);
	}

	/// <summary>
	/// Builds a standalone, non-looping source on target. This class does not track it, so
	/// setAudioVolume never updates it. Its clip stays null when the name is not cached.
	/// </summary>
	public static AudioSource CreateAudioSource(GameObject target, float volume, string clip)
	{
		AudioSource audioSource = target.AddComponent<AudioSource>();
		audioSource.volume = mUtil.TransVolumeFloat(volume, mResource.Mode.setting.SoundMute);
		audioSource.bypassEffects = true;
		audioSource.bypassListenerEffects = true;
		audioSource.bypassReverbZones = true;
		audioSource.playOnAwake = false;
		audioSource.loop = false;
		audioSource.Stop();
		if (mResource.Asset.audios.ContainsKey(clip))
		{
			audioSource.clip = mResource.Asset.audios[clip];
		}
		return audioSource;
	}
}
