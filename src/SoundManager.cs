/*
 * Keeps one persistent audio manager across scene loads. Awake builds a pool of 25 effect sources,
 * one looping music source and one single-clip source, then loads saved volumes and applies them.
 * Effects play on pool slots in round-robin order. Volume setters save to PlayerPrefs and apply
 * immediately. Music selection steps through m_music using an index saved with
 * EncryptedPlayerPrefs. The two list helpers rotate clip lists so recently used clips move to the
 * end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    //ACCESS SINGLETONS THROUGH THIS OBJECT
    public static SoundManager Instance { get; private set; }

    public AudioClip                    m_sFXBtn;
    public AudioClip                    m_sFXCollision;
    public AudioClip                    m_sFXStarCollected;
    public AudioClip                    m_sFXHighScore;

    //music=======================
    public AudioClip[]                  m_music;

    /// <summary>
    /// Effect sources reused in order. m_globalSoundIndex points at the next slot to overwrite.
    /// </summary>
    private AudioSource[]               m_globalSoundsPool;
    private int                         m_globalSoundIndex = 0;
    private AudioSource                 m_audioSource1;
    private AudioSource                 m_backgroundMusicSource;
    private float                       m_musicVolume = 1f;
    private float                       m_soundFXVolume = 1f;
    private int                         m_globalSoundsPoolSize = 25;

    public float GetMusicVolume()
    {
        return m_musicVolume;
    }

    public float GetSoundFXVolume()
    {
        return m_soundFXVolume;
    }

    // Use this for initialization
    void Awake()
    {
        if (SoundManager.Instance != null)
        {
            // A duplicate manager destroys its whole GameObject, so its children are never built.
            GameObject.Destroy(gameObject);
            return;
        }

        // Instance must be set before the pool is built, because PrepareAudioSource does nothing
        // unless Instance is this object.
        SoundManager.Instance = this;
        DontDestroyOnLoad(gameObject);

        m_globalSoundsPool = new AudioSource[m_globalSoundsPoolSize];

        for (int i = 0; i < m_globalSoundsPoolSize; i++)
        {
            GameObject soundsObj = new GameObject("GlobalSounds");
            AudioSource src = soundsObj.AddComponent<AudioSource>();
            m_globalSoundsPool[i] = src;

            PrepareAudioSource(ref src);
            // In Unity a lower priority number wins, so pool effects at 128 are kept ahead of the
            // music and single-clip sources at 156.
            src.priority = 128;

            m_globalSoundsPool[i].transform.parent = this.transform;
        }

        GameObject backgroundMusicObj = new GameObject("BackgroundMusic");
        m_backgroundMusicSource = backgroundMusicObj.AddComponent<AudioSource>();
        m_backgroundMusicSource.ignoreListenerPause = true;
        m_backgroundMusicSource.loop = true;
        m_backgroundMusicSource.clip = null;
        m_backgroundMusicSource.priority = 156;
        PrepareAudioSource(ref m_backgroundMusicSource);
        m_backgroundMusicSource.transform.parent = this.transform;


        GameObject audioSource1Obj = new GameObject("AudioSource1");
        m_audioSource1 = audioSource1Obj.AddComponent<AudioSource>();
        m_audioSource1.ignoreListenerPause = true;
        m_audioSource1.loop = false;
        m_audioSource1.clip = null;
        m_audioSource1.priority = 156;
        PrepareAudioSource(ref m_audioSource1);
        m_audioSource1.transform.parent = this.transform;

        // StartCoroutine runs the body up to its first yield immediately, so saved volumes are
        // loaded and applied during Awake.
        StartCoroutine(ProcessStart());
    }

    IEnumerator ProcessStart()
    {
        GetMusicValue();
        GetSoundFXValue();

        UpdateMusicVolume();
        UpdateSoundFXVolume();

        yield return null;
    }

    public void SetMusicValue(float a_value)
    {
        m_musicVolume = a_value;
        // Saved right away and pushed to the music source.
        PlayerPrefs.SetFloat("music_volume", m_musicVolume);

        UpdateMusicVolume();
    }

    public void SetSoundFXValue(float a_value)
    {
        m_soundFXVolume = a_value;
        PlayerPrefs.SetFloat("soundfx_volume", m_soundFXVolume);

        UpdateSoundFXVolume();
    }

    public void EnableAllSound()
    {
        SetMusicValue(1f);
        SetSoundFXValue(1f);

        // The on/off flag is stored separately from the volumes, and IsSoundEnabled reads only
        // this flag.
        PlayerPrefs.SetInt("sound_status", 1);
    }

    public void DisableAllSound()
    {
        SetMusicValue(0f);
        SetSoundFXValue(0f);

        PlayerPrefs.SetInt("sound_status", 0);
    }

    public bool IsSoundEnabled()
    {
        // With no saved flag, the default of 1 reports sound as enabled.
        if(PlayerPrefs.GetInt("sound_status", 1) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void GetMusicValue()
    {
        // The current value is the fallback, so with nothing saved the volume stays at 1.
        m_musicVolume = PlayerPrefs.GetFloat("music_volume", m_musicVolume);
    }

    void GetSoundFXValue()
    {
        m_soundFXVolume = PlayerPrefs.GetFloat("soundfx_volume", m_soundFXVolume);
    }

    public void UpdateMusicVolume()
    {
        m_backgroundMusicSource.volume = m_musicVolume;
    }

    public void UpdateSoundFXVolume()
    {
        // Pool volumes set here are overwritten per play by PlayClipAtPoint, which multiplies in
        // a_volume.
        foreach (AudioSource src in m_globalSoundsPool)
        {
            src.volume = m_soundFXVolume;
        }

        if (m_audioSource1)
        {
            m_audioSource1.volume = m_soundFXVolume;
        }
    }

    public void StopAllSoundsFX()
    {
        if (m_audioSource1)
        {
            m_audioSource1.Stop();
        }

        // Stops every pool slot and the single-clip source; music is left playing.
        for (int i = 0; i < m_globalSoundsPoolSize; i++)
        {
            m_globalSoundsPool[i].Stop();
        }
    }

    //Called after awake() lifecycle method
    void Start()
    {
        if (SoundManager.Instance != this)
        {
            return;
        }
    }

    public void PlayClipAtPoint(AudioClip clip, Vector3 position = default(Vector3), float a_minPitch = 1.0f, float a_maxPitch = 1.0f, int a_numToLoop = 1, float a_volume = 1.0f)
    {
        if (SoundManager.Instance != this)
        {
            return;
        }

        if (clip != null)
        {
            // a_numToLoop plays the same clip on that many consecutive slots at once. Float
            // Random.Range includes both ends, so equal min and max pitch give a fixed pitch.
            for (int i = 0; i < a_numToLoop; i++)
            {
                m_globalSoundsPool[m_globalSoundIndex].pitch = Random.Range(a_minPitch, a_maxPitch);
                m_globalSoundsPool[m_globalSoundIndex].transform.position = position;
                m_globalSoundsPool[m_globalSoundIndex].clip = clip;
                m_globalSoundsPool[m_globalSoundIndex].volume = m_soundFXVolume * a_volume;
                m_globalSoundsPool[m_globalSoundIndex].Play();

                // The index wraps modulo 25, so slot 24 is followed by 0. With more than 25 sounds
                // playing, the oldest slot is cut off and reused.
                m_globalSoundIndex = (m_globalSoundIndex + 1) % m_globalSoundsPoolSize;
            }
        }
    }

    public void PlayButtonSound()
    {
        // Button clicks vary their pitch between 0.8 and 1.2.
        PlayClipAtPoint(m_sFXBtn, Vector3.zero, 0.8f, 1.2f, 1, 1f);
    }

    /// <summary>
    /// Returns true only when playback was started on the single-clip source.
    /// </summary>
    public bool PlayAudioSource1(AudioClip clip, bool a_waitTillClipIsFinished = false)
    {
        if (SoundManager.Instance != this)
        {
            return false;
        }

        if (clip != null && m_audioSource1)
        {
            if (clip != m_audioSource1.clip)
            {
                // A different clip replaces the current one and interrupts it, unless
                // a_waitTillClipIsFinished is set and a clip is still playing.
                if (a_waitTillClipIsFinished)
                {
                    if (m_audioSource1.isPlaying == true)
                    {
                        return false;
                    }
                }

                m_audioSource1.clip = clip;
                m_audioSource1.Play();

                return true;
            }
            else
            {
                // The same clip is restarted only if it has stopped; if it is already playing, the
                // call returns false.
                if (m_audioSource1.isPlaying == false)
                {
                    m_audioSource1.Play();
                    return true;
                }
            }
        }

        return false;
    }

    public void StopAudioSource1()
    {
        m_audioSource1.Stop();
    }

    public void PlayBackgroundMusicRandom()
    {
        // This steps through the list rather than picking at random. With nothing saved, 0 + 1
        // selects index 1 first. With 3 tracks and 2 saved, 3 wraps to 0.
        int randNum = EncryptedPlayerPrefs.GetInt("MusicIndex", 0);
        randNum++;

        if (randNum >= m_music.Length)
        {
            randNum = 0;
        }

        EncryptedPlayerPrefs.SetInt("MusicIndex", randNum);

        AudioClip clip = m_music[randNum];

        if (clip)
        {
            PlayBackgroundMusic(clip, true, false);

        }
    }

    public void PlayBackgroundMusic(AudioClip clip, bool a_loop, bool a_fade = false, float a_fadeSpeed = 1f)
    {
        if (SoundManager.Instance != this)
        {
            return;
        }

        if (clip == null)
        {
            return;
        }

        if (!m_backgroundMusicSource)
        {
            return;
        }

        // A fade-in starts from silence and rises to the music volume. Without a fade, the volume
        // is set directly.
        if (a_fade)
        {
            StartCoroutine(FadeMusic(true, m_musicVolume, a_fadeSpeed));
        }
        else
        {
            m_backgroundMusicSource.volume = m_musicVolume;
        }

        m_backgroundMusicSource.clip = clip;

        // Play, loop and volume are applied only when nothing is currently playing.
        if(!m_backgroundMusicSource.isPlaying)
        {
            m_backgroundMusicSource.volume = m_musicVolume;
            m_backgroundMusicSource.loop = a_loop;
            m_backgroundMusicSource.Play();
        }
    }

    IEnumerator FadeMusic(bool a_fadeIn, float a_volume, float a_fadeSpeed)
    {
        if (a_fadeIn)
        {
            m_backgroundMusicSource.volume = 0f;
            // Volume rises by frame time × speed each frame, capped at the target. Speed 1 and
            // target 1 take about one second.
            while (m_backgroundMusicSource.volume < a_volume)
            {
                m_backgroundMusicSource.volume += Time.deltaTime * a_fadeSpeed;

                if (m_backgroundMusicSource.volume > a_volume)
                {
                    m_backgroundMusicSource.volume = a_volume;
                }

                yield return null;
            }
        }
        else
        {
            m_backgroundMusicSource.volume = a_volume;
            // Fading out drops the volume to zero and stops the source. StopBackgroundMusic then
            // stops it only if it is still playing.
            while (m_backgroundMusicSource.volume > 0f)
            {
                m_backgroundMusicSource.volume -= Time.deltaTime * a_fadeSpeed;
                if (m_backgroundMusicSource.volume < 0f)
                {
                    m_backgroundMusicSource.volume = 0f;
                    m_backgroundMusicSource.Stop();
                }

                yield return null;
            }

            StopBackgroundMusic();
        }
    }

    public void StopBackgroundMusic(bool a_fade = false, float a_fadeSpeed = 1f)
    {
        if (SoundManager.Instance != this)
        {
            return;
        }

        if (a_fade)
        {
            StartCoroutine(FadeMusic(false, m_musicVolume, a_fadeSpeed));
        }
        else if (m_backgroundMusicSource && m_backgroundMusicSource.isPlaying)
        {
            m_backgroundMusicSource.Stop();
        }
    }

    public void PrepareAudioSource(ref AudioSource source)
    {
        if (SoundManager.Instance != this)
        {
            return;
        }

        // Logarithmic falloff with full volume within 15 units, no further attenuation beyond 75,
        // and nothing plays automatically on creation.
        source.rolloffMode = AudioRolloffMode.Logarithmic;
        source.minDistance = 15f;
        source.maxDistance = 75f;
        source.playOnAwake = false;
    }

    public void PauseMusic(bool a_pause)
    {
    }

    public AudioClip GetLRU(List<AudioClip> clips)
    {
        // Picks at random from the first half of the list, or index 0 when there are fewer than 2
        // clips, then moves the pick to the end. With 6 clips, indices 0 to 2 are possible. The
        // list needs at least one clip.
        AudioClip clip = clips[Random.Range(0, Mathf.Max(1, (int)(clips.Count * 0.5f)))];
        clips.Remove(clip);
        clips.Add(clip);

        return clip;
    }

    public AudioClip GetNIL(List<AudioClip> clips)
    {
        // Cycles the list in order by returning the first clip and moving it to the end. An empty
        // list returns null.
        if (clips.Count > 0)
        {
            AudioClip clip = clips[0];
            clips.Remove(clip);       //remove first
            clips.Add(clip);        //add to last
            return clip;
        }

        return null;
    }
}
