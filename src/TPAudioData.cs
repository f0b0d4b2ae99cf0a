using UnityEngine;

/// <summary>
/// One of the game's three sound players, placed in the first scene: Kind says whether it is the
/// music, the sound or the 3D sound. The first of each kind registers itself in TPBase and is kept
/// across scene loads; a later copy removes itself. Clips are indexed by the numbers callers pass.
/// </summary>
public class TPAudioData : TPObject
{
	public enum KIND
	{
		MUSIC,
		SOUND,
		SOUND3D,
	}

	public KIND Kind;
	public AudioClip[] Clips;

	AudioSource Source;

	public override void TPObjectAwake()
	{
		if (Registered() != null)
		{
			DieAll();
			return;
		}

		switch (Kind)
		{
		case KIND.MUSIC: TPBase.MusicObject = this; break;
		case KIND.SOUND: TPBase.SoundObject = this; break;
		default: TPBase.SoundObject3D = this; break;
		}
		DontDestroyOnLoad(this);
		Source = (AudioSource)GetComponent(typeof(AudioSource));
	}

	TPAudioData Registered()
	{
		switch (Kind)
		{
		case KIND.MUSIC: return TPBase.MusicObject;
		case KIND.SOUND: return TPBase.SoundObject;
		default: return TPBase.SoundObject3D;
		}
	}

	/// <summary>
	/// Music plays at the music volume; every other kind at the sound volume.
	/// </summary>
	float PlayVolume()
	{
		return Kind == KIND.MUSIC ? TPBase.MusicVolume : TPBase.SoundVolume;
	}

	public void Play(int clip)
	{
		Play(clip, false);
	}

	/// <summary>
	/// Replaces what plays. Music always loops; the pitch is reset.
	/// </summary>
	public void Play(int clip, bool bLoop)
	{
		Source.clip = Clips[clip];
		Source.loop = bLoop || Kind == KIND.MUSIC;
		Source.pitch = 1f;
		Source.volume = PlayVolume();
		Source.Play();
	}

	/// <summary>
	/// A one-shot over what plays.
	/// </summary>
	public void PlayOne(int clip)
	{
		PlayOne(clip, 1f);
	}

	public void PlayOne(int clip, float volume)
	{
		Source.volume = PlayVolume();
		Source.PlayOneShot(Clips[clip], volume);
	}

	/// <summary>
	/// With bStop, what plays is stopped first, so the one-shot is heard alone.
	/// </summary>
	public void PlayOne(int clip, bool bStop)
	{
		if (bStop)
		{
			Stop();
		}
		PlayOne(clip);
	}

	public void Pitch(float pitch)
	{
		Source.pitch = pitch;
	}

	public void Stop()
	{
		Source.Stop();
		Source.pitch = 1f;
	}

	public void Volume(float volume)
	{
		Source.volume = volume;
	}
}
