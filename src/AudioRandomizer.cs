/*
 * Plays a random clip from a chosen group at a random volume and pitch. PlayRandomSound only
 * checks the group and queues its index, and Update plays everything queued once per frame and
 * then empties the queue. Each group rotates through its own audio sources, so a new sound cuts
 * off only the oldest one in that group. The lists are created in Start, so requests depend on
 * Start having run.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class RandomizerGroup
{
    public string     groupName;
    public AudioClip[]    audios;
    public Vector2 minMaxVolume;
    public Vector2  minMaxPitch;
    public float          delay;
    
    public AudioSource[]    audioSources;
    /// <summary>
    /// Index of the audio source the next Play uses in this group; it cycles from 0 to
    /// audioSources.Length - 1.
    /// </summary>
    public int              cont;
}

public class AudioRandomizer : MonoBehaviour
{
    public Vector2            minMaxVolumeLimit = new Vector2(0f, 1f);
    public Vector2             minMaxPitchLimit = new Vector2(-3f, 3f);
    public RandomizerGroup[]          audioGroups;

    /// <summary>
    /// Group indices waiting to be played; duplicates are kept, so two requests in one frame play
    /// on two successive sources.
    /// </summary>
    private List<int>               _listToPlay;
    private List<int>               _listToStop;

    #region Built-in Methods
    // Start is called before the first frame update
    void Start()
    {
        _listToPlay = new List<int>();
        _listToStop = new List<int>();
    }

    // Update is called once per frame
    void Update()
    {
        if(_listToPlay.Count > 0)
        {
            // Each queued index is played in order, and the queue is then cleared as a whole, so
            // nothing is played twice.
            for(int i = 0; i < _listToPlay.Count; i++)
            {
                Play(_listToPlay[i]);
            }

            _listToPlay.Clear();
        }
    }
    #endregion

    #region Methods
    private void Play(int group)
    {
        // The integer overload excludes the upper bound, so three clips give 0, 1 or 2; the float
        // ranges on the next lines include both ends.
        int randomClip = Random.Range(0, audioGroups[group].audios.Length);
        float volume = Random.Range(audioGroups[group].minMaxVolume.x, audioGroups[group].minMaxVolume.y);
        float pitch = Random.Range(audioGroups[group].minMaxPitch.x, audioGroups[group].minMaxPitch.y);
        int cont = audioGroups[group].cont;

		// The reused source is stopped first so its earlier clip is cut before the new clip,
		// volume and pitch are set.
		audioGroups[group].audioSources[cont].Stop();
        audioGroups[group].audioSources[cont].clip = audioGroups[group].audios[randomClip];
        audioGroups[group].audioSources[cont].volume = volume;
        audioGroups[group].audioSources[cont].pitch = pitch;

        if(audioGroups[group].delay > 0)
        {
            audioGroups[group].audioSources[cont].PlayDelayed(audioGroups[group].delay);
        }
        else
        {
            audioGroups[group].audioSources[cont].Play();
        }
        // Round robin: with 3 sources and cont at 2, this call uses source 2 and cont wraps to 0.
        audioGroups[group].cont++;
        if(audioGroups[group].cont >= audioGroups[group].audioSources.Length)
        {
            audioGroups[group].cont = 0;
        }
    }

    public void PlayRandomSound(int group) 
    {
        // An empty clip list is rejected here because Random.Range(0, 0) returns 0 and would index
        // an empty array in Play.
        if(audioGroups != null && group < audioGroups.Length && audioGroups[group].audios.Length > 0)
        {
            _listToPlay.Add(group);
        }
        else
        {
            Debug.Log("Something wrong!!");
        }
    }
    #endregion
}
