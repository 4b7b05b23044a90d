/*
 * Plays music and sound effects through two AudioSources that Awake adds to this object, one
 * looping for music and one for effects. Each source takes its volume from ApplicationData
 * whenever a clip starts or the volumes change.
 */
using UnityEngine;
using BravaRel.Factory;

// Clips are looked up by name with Resources.Load(name, typeof(AudioClip)).
public class MJAudioManager : MonoBehaviour
{
	public static MJAudioManager instance
	{
		get { return MJSingleton.GetSingleton<MJAudioManager>(true); }
	}

	public string menuMusic = "musica_menu";

	public AudioSource musicSource;
	public AudioSource fxSource;

	void Awake()
	{
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		fxSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlayMenuMusic()
	{
		PlayBackgroundMusic(menuMusic);
	}

	public void PlayBackgroundMusic(string pName)
	{
		musicSource.clip = Resources.Load(pName, typeof(AudioClip)) as AudioClip;
		musicSource.volume = ApplicationData.instance.fMusicVolume;
		musicSource.Play();
	}

	public void PlaySoundFX(string pName)
	{
		// Setting a new clip and calling Play stops any effect that is still playing, so effects
		// never overlap.
		fxSource.clip = Resources.Load(pName, typeof(AudioClip)) as AudioClip;
		fxSource.volume = ApplicationData.instance.fFXVolume;
		fxSource.Play();
	}

	// Applies the chosen volumes and keeps them on disk.
	public void UpdateAudiosVolumes()
	{
		musicSource.volume = ApplicationData.instance.fMusicVolume;
		fxSource.volume = ApplicationData.instance.fFXVolume;
		ApplicationData.instance.Save();
	}
}
