/*
 * Plays one music track and one ambient loop on two AudioSources of this object, fades their
 * volumes with LeanTween, and mutes channels through two exposed AudioMixer parameters. PlaySong,
 * StopSong and the ambient play and stop methods don't start or stop a source themselves: they set
 * flags that Update applies on the next frame, stop before play, so PlaySong's stop-and-play pair
 * restarts the source with the new clip. Stop fades store their tween id, which a later play or
 * resume cancels. Start also queues a coroutine that loads the named music clips from Resources
 * and exposes its progress as a percentage.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : Singleton<AudioManager> {

	/// <summary>
	/// Clip names under Resources/Music; their count sizes _musicClips and sets the size of each
	/// loading progress step.
	/// </summary>
	public string[] nameClips;

	public AudioMixer mixer;
	[HideInInspector]
	public string paramMusic = "MusicVolume";
	[HideInInspector]
	public string paramSound = "SFXVolume";
	public AudioClip menuSong;
	public AudioClip gameSong;
	/// <summary>
	/// Mixer values are in decibels; this code uses 0 for full level and -80, the mixer's lowest
	/// value, for silence.
	/// </summary>
	protected float ParameterMusic
	{
		get 
		{
			float f;
			mixer.GetFloat(paramMusic, out f);
			return f;
		}
		set 
		{
			mixer.SetFloat(paramMusic, value);
			
			}
	}
	protected float ParameterSound
	{
		get 
		{
			float f;
			mixer.GetFloat(paramSound, out f);
			return f;
		}
		set 
		{
			mixer.SetFloat(paramSound, value);
			}
	}

	private int _numMusicClips;
	/// <summary>
	/// Loading progress in percent, from 0 to 100, raised by LoadMusic and read by
	/// GetCurrentProgress.
	/// </summary>
	private float percAct;

	private AudioClip[] _musicClips;

	private AudioSource _listenerMusic;
	private AudioSource _listenerAmbient;


	public float gameMusicVolume = 0.8f;
	public float menuMusicVolume = 0.8f;
	public float ambientVolumme = 0.5f;

    /// <summary>
    /// Requests set by the play and stop methods and consumed, then cleared, by Update.
    /// </summary>
    private bool stopMusic, playMusic, stopAmbient, playAmbient;

    /// <summary>
    /// The LeanTween ids of the last StopSong and StopAmbientSound fades, which a later play or
    /// resume cancels.
    /// </summary>
    private int _stopSongFadeId, _stopAmbientFadeId;

	void Start()
	{
		if (nameClips != null)
		{
			_numMusicClips = nameClips.Length;
		}
		
		if (_numMusicClips > 0)
		{
			_musicClips = new AudioClip[_numMusicClips];
		}

		// Needs at least two AudioSources on this object: the second one plays music and the first
		// one ambient sound.
		_listenerMusic = gameObject.GetComponents<AudioSource>()[1];
		_listenerAmbient = gameObject.GetComponents<AudioSource>()[0];


		StartLoadingAudio();

	}

	public void OnLoad()
	{
		
		// Applies the saved switches to the mixer, so SaveManager's data has to be loaded before
		// this is called.
		if(Singleton<SaveManager>.Instance.saveData.MusicOn)
		{
			ParameterMusic = 0f;
		}
		else
		{
			ParameterMusic = -80f;
		}
		
		if(Singleton<SaveManager>.Instance.saveData.SoundOn)
		{
			ParameterSound = 0f;
		}
		else
		{
			ParameterSound = -80f;
		}
	}

    private void Update() {
        // Stop is handled before play, so a frame holding both requests ends with the source
        // playing its current clip from the start.
        if(stopMusic) {
            _listenerMusic.Stop();
            stopMusic = false;
        }
        if(playMusic) {
            _listenerMusic.Play();
            playMusic = false;
        }
        if(stopAmbient) {
            _listenerAmbient.Stop();
            stopAmbient = false;
        }
        if(playAmbient) {
            _listenerAmbient.Play();
            playAmbient = false;
        }
    }

    public void StartLoadingAudio()
	{
		StartCoroutine(LoadMusic());
	}

	public IEnumerator LoadMusic()
	{
		// Each clip adds an equal share: with 4 names every load adds 25. With no names the
		// division gives infinity, the loop is skipped and progress jumps straight to 100.
		float percSong = 100f / _numMusicClips;

		for (int i = 0; i< _numMusicClips; i++)
		{
			_musicClips[i] = Resources.Load<AudioClip>("Music/" + nameClips[i]);
			percAct += percSong;
			// Yields once per clip, so the loading is spread over several frames.
			yield return percAct;
		}
		percAct = 100f;
		yield return percAct;
	}

	public float GetCurrentProgress()
	{
		return percAct;
	}

    public void PlayAmbientSound() {
        // A StopAmbientSound fade still running is cancelled, so it cannot stop the new sound.
        LeanTween.cancel(gameObject, _stopAmbientFadeId);
        playAmbient = true;
        float volAmbient = ambientVolumme;
        // Fades in over one second from silence to ambientVolumme.
        _listenerAmbient.volume = 0;
        LeanTween.value(gameObject, UpdateVolumeAmbient, 0f, volAmbient, 1.0f);
    }

    public void UpdateVolumeAmbient(float vol) {
        _listenerAmbient.volume = vol;
    }

    public void StopAmbientSound() {
        // Fades from the current volume to 0 over one second; only when that finishes is Update
        // asked to stop the source.
        _stopAmbientFadeId = LeanTween.value(gameObject, UpdateVolumeAmbient, _listenerAmbient.volume, 0f, 1.0f).setOnComplete(() => {
            stopAmbient = true;
        }).id;
    }

    public void PlaySong(EnumMusic music) {
        // The volume starts at 0 and ramps to the song's level over one second after the new clip
        // plays. A StopSong fade still running is cancelled, so it cannot stop the new song.
        LeanTween.cancel(gameObject, _stopSongFadeId);
        stopMusic = true;
        float vol = 1;
        // Any other value keeps the current clip and ramps up to full volume 1.
        if (music == EnumMusic.MenuMusic) {
            vol = menuMusicVolume;
            _listenerMusic.clip = menuSong;
        } else if (music == EnumMusic.GameMusic) {
            vol = gameMusicVolume;
            _listenerMusic.clip = gameSong;
        }
        playMusic = true;
        _listenerMusic.volume = 0;
        LeanTween.value(gameObject, UpdateVolume, 0f, vol, 1f);
    }

    public void UpdateVolume(float vol) {
        _listenerMusic.volume = vol;
    }

    public void StopSong() {
        _stopSongFadeId = LeanTween.value(gameObject, UpdateVolume, _listenerMusic.volume, 0f, 1.0f).setOnComplete(() => {
            stopMusic = true;
        }).id;
    }

    public void PauseSong() {
        if(_listenerMusic.isPlaying){
            _listenerMusic.Pause();
        }
        
    }

    private void EndPauseSong() {
        if (_listenerMusic.isPlaying) {
            _listenerMusic.Pause();
        }
    }

    public void ResumeSong(bool withFade = true) {
        // A StopSong fade still running is cancelled, so the song goes on from its current volume.
        LeanTween.cancel(gameObject, _stopSongFadeId);
        if (!_listenerMusic.isPlaying) {
            EndResumeSong();
        }
        // StopSong faded the volume towards 0, so the song returns to its level, faded or at once.
        float vol = _listenerMusic.clip == gameSong ? gameMusicVolume : menuMusicVolume;
        if (withFade) {
            LeanTween.value(gameObject, UpdateVolume, _listenerMusic.volume, vol, 1f);
        } else {
            UpdateVolume(vol);
        }
    }

    private void EndResumeSong() {
        if (!_listenerMusic.isPlaying) {
            _listenerMusic.Play();
        }
    }

    private void EndStopSong() {
        if (_listenerMusic.isPlaying) {
            _listenerMusic.Stop();
        }
    }

    public void MusicChange(bool value, bool withFade = true) {
        // Turning music off both mutes the mixer and fades the song out; turning it on unmutes the
        // mixer and resumes the song.
        ParameterMusic = value ? 0 : -80;
        if (!value) {
            StopSong();
        } else {
            ResumeSong(withFade);
        }
    }

    public void SoundChange(bool value) {
        ParameterSound = value ? 0 : -80;
    }

    public void MuteAllSoundsAndMusic(bool mute){
        // Only channels enabled in the saved settings are touched, so unmuting never turns on a
        // channel the player switched off.
        if(Singleton<SaveManager>.Instance.saveData.MusicOn)
        {
            ParameterMusic = mute ? -80 : 0;
        }
        
        if(Singleton<SaveManager>.Instance.saveData.SoundOn)
        {
            ParameterSound = mute ? -80 : 0;
        }
    }
}
