/*
 * Plays sound effects from per-sound pools of AudioSource objects created under this object, and
 * picks slots round-robin through each pool's cont cursor. Callers queue plays with PlayAudio and
 * loop stops with StopAudio. Update drains the stop queue before the play queue once per frame, so
 * a stop and a play of the same sound in one frame stop the old slot and then start the next one.
 * Stop and IsAudioPlaying both look at the slot just behind the cursor, which is the one Play used
 * last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioPoolManager : Singleton<AudioPoolManager>
{
    public bool autoload;
    [SerializeField]
    private AudioForPool[] pools;
    [SerializeField]
    private List<EnumAudios> _listToPlay;
    private List<EnumAudios> _listToStop;
    private bool _isPoolLoaded;
    public float minPitch = 0.85f;
    public float maxPitch = 1.3f;

    void Awake()
    {
        // Singleton
        base.Awake();

        // Init variables
        _isPoolLoaded = false;
        if (autoload) LoadPool();

        _listToPlay = new List<EnumAudios>();
        _listToStop = new List<EnumAudios>();
    }

    void Update()
    {
        if(_listToStop.Count > 0)
        {
            for (int i = 0; i < _listToStop.Count; i++) Stop(_listToStop[i]);
            _listToStop.Clear();
        }

        if(_listToPlay.Count > 0)
        {
            for (int i = 0; i < _listToPlay.Count; i++) Play(_listToPlay[i]);
            _listToPlay.Clear();
        }
    }

    /// <summary>
    /// Builds every pool's AudioSource array from its prefab. Each EnumAudios value is cast to an
    /// index into pools, so the inspector order of pools must match the enum order.
    /// </summary>
    public void LoadPool()
    {
        // Indicate is loaded pool to TRUE
        _isPoolLoaded = true;

        // AUDIOS
        for (int i = 0; i < pools.Length; i++)
        {
            pools[i].pool = new AudioSource[pools[i].poolSize];
            for (int j = 0; j < pools[i].poolSize; j++)
            {
                GameObject obj = (GameObject)Instantiate(pools[i].prefab, transform);
                pools[i].pool[j] = obj.GetComponent<AudioSource>();
            }
        }
    }

    private void Play(EnumAudios audio)
    {
        // If not created pool
        if (pools == null) return;

        int audioID = (int)audio;
        // -1 marks that no random pitch was drawn, which leaves the slot's current pitch in place.
        float pitch = -1;

        // Play that audio
        if(pools[audioID].pool[pools[audioID].cont].clip != null)
        {
            if (pools[audioID].randomPitch) pitch = Random.Range(minPitch, maxPitch);
            if (pitch != -1f) pools[audioID].pool[pools[audioID].cont].pitch = pitch;
            // A slot that is still playing is not restarted, but the cursor below moves on anyway:
            // with poolSize 3 and cont 2, slot 2 is used and cont wraps to 0.
            if(!pools[audioID].pool[pools[audioID].cont].isPlaying) pools[audioID].pool[pools[audioID].cont].Play();
        }
            

        // Rotation pool
        pools[audioID].cont++;
        if (pools[audioID].cont >= pools[audioID].poolSize) pools[audioID].cont = 0;
    }

    // ONLY SHOTS
    public void PlayAudio(EnumAudios audio)
    {
        // The same audio queued twice in a frame plays once.
        bool encontrado = false;

        for (int i = 0; i < _listToPlay.Count && !encontrado; i++)
        {
            if (_listToPlay[i] == audio) encontrado = true;
        }

        if (!encontrado) _listToPlay.Add(audio);
    }

    public void Stop(EnumAudios audio)
    {
        // If not created pool
        if (pools == null) return;

        int audioID = (int)audio;

        int contIndex = LastPlayedSlot(audioID);

        // Stop that audio
        if(pools[audioID].pool[contIndex].isPlaying) pools[audioID].pool[contIndex].Stop();
    }

    // ONLY LOOPS
    public void StopAudio(EnumAudios audio)
    {
        _listToStop.Add(audio);
    }

    /// <summary>
    /// Reports only the last-used slot, so an older slot of the same sound may still be playing
    /// while this returns false.
    /// </summary>
    public bool IsAudioPlaying(EnumAudios audio)
    {
        int audioID = (int)audio;
        int contIndex = LastPlayedSlot(audioID);

        return pools[audioID].pool[contIndex].isPlaying;
    }

    /// <summary>
    /// The slot before the cursor, which is the one Play used last. When cont is 0 that is the
    /// last slot.
    /// </summary>
    private int LastPlayedSlot(int audioID)
    {
        int contIndex = pools[audioID].cont;
        if (contIndex > 0) contIndex--;
        else contIndex = pools[audioID].poolSize - 1;
        return contIndex;
    }

    public bool GetIsPoolLoaded()
    {
        return _isPoolLoaded;
    }
}
