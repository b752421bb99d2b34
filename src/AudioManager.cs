/*
 * Keeps one persistent audio object and plays sound effects and music through static calls. Awake
 * keeps the first instance, destroys any later copy, and loads both mute flags from PlayerPrefs.
 * The name-based play methods look the clip up in clips and check the mute flag before handing it
 * to the clip-based overloads. Effects go to a pool of sound sources, while music always uses the
 * single MusicSource. The mute setters write PlayerPrefs, so the flags persist between runs. The
 * string-based calls, StopSound and StopMusic return without doing anything until an instance
 * exists.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    
    public Toggle soundtoggle;
    /// <summary>
    /// Pool of effect sources; a new effect goes to the first one that is not playing.
    /// </summary>
    public AudioSource[] SoundSourceList;
    public AudioSource MusicSource;

    /// <summary>
    /// Clips are matched by name; Find returns the first match, so names should be unique.
    /// </summary>
    public List<AudioClip> clips = new List<AudioClip>();

    private static AudioManager Instance { get; set; }

    private void Awake()
    {
        // A second manager, for example one in a reloaded scene, removes itself before it can
        // overwrite Instance or the loaded settings.
        if (Instance != null)
        {

            Destroy(gameObject);
            return;
        }

        Instance = this;

        // A missing key reads as 0, so a first run starts with nothing muted.
        SoundMute = PlayerPrefs.GetInt("SoundMute", 0) == 1;
        MusicMute = PlayerPrefs.GetInt("MusicMute", 0) == 1;
        // The toggle shows sound as audible, so its state is the inverse of the stored flag.
        soundtoggle.isOn = PlayerPrefs.GetInt("SoundMute") != 1;
        
        // Keeping the object across scene loads is what lets later copies find Instance set and
        // destroy themselves.
        DontDestroyOnLoad(gameObject);

    }



    public static bool SoundMute { get; private set; }
    public static bool MusicMute { get; private set; }

    /// <summary>
    /// Picks the first idle source; if every source is busy, i stays 0 and the first source is
    /// reused.
    /// </summary>
    private static AudioSource UnusedSoundSource
    {
        get
        {
            if (Instance == null)
                return null;

            int i = 0;
            for (int j = 0; j < Instance.SoundSourceList.Length; j++)
            {
                if (Instance.SoundSourceList[j].isPlaying == false)
                {
                    i = j;
                    break;
                }
            }

            return Instance.SoundSourceList[i];
        }
    }
    public static AudioSource DefaultMusicSource
    {
        get
        {
            if (Instance == null)
                return null;

            return Instance.MusicSource;
        }
    }


    /// <summary>
    /// Only this name-based overload checks SoundMute; calls made straight to the clip overload are
    /// not gated.
    /// </summary>
    public static void PlaySound(string clipName, bool loop = false, bool oneShot = true)
    {
        if (Instance == null)
        {
            return;
        }
        AudioClip clip = Instance.clips.Find((AudioClip p) => p.name == clipName);
        if (!SoundMute)
        PlaySound(clip, loop, oneShot);
    }

    /// <summary>
    /// Returns early when the same clip is already playing on a source that has it assigned.
    /// Otherwise it either fires a one-shot or assigns the clip to a free source and plays it.
    /// </summary>
    public static void PlaySound(AudioClip clip, bool loop = false, bool oneShot = true)
    {
        for (int i = 0; i < Instance.SoundSourceList.Length; i++)
        {
            var sound = Instance.SoundSourceList[i];
            if (sound.isPlaying && sound.clip == clip)
            {
                // 效果: 防止音效播放重叠.
                return;
            }
        }

        AudioSource source = UnusedSoundSource;
        if (source)
        {

            // PlayOneShot leaves source.clip unchanged; a looping or non-one-shot sound replaces
            // the source's clip.
            if (oneShot && loop == false)
            {
                source.PlayOneShot(clip);
            }
            else
            {
                source.clip = clip;
                source.loop = loop;
                source.Play();
            }
        }

    }


    /// <summary>
    /// A null or empty name stops every effect source; otherwise only sources whose current clip
    /// has that name stop.
    /// </summary>
    public static void StopSound(string clipName = null)
    {

        if (Instance == null)
            return;

        if (string.IsNullOrEmpty(clipName))
        {
            for (int i = 0, length = Instance.SoundSourceList.Length; i < length; i++)
            {
                var sound = Instance.SoundSourceList[i];
                sound.Stop();
            }
        }
        else
        {
            for (int i = 0, length = Instance.SoundSourceList.Length; i < length; i++)
            {
                var sound = Instance.SoundSourceList[i];
                if (sound.clip != null && sound.clip.name == clipName)
                {
                    sound.Stop();
                }
            }
        }

    }

    public static void PlayMusic(string clipName, bool loop = true)
    {
        if (Instance == null)
        {
            return;
        }
        AudioClip clip = Instance.clips.Find((AudioClip p) => p.name == clipName);
        if(!MusicMute)
        PlayMusic(clip, loop);
    }

    /// <summary>
    /// Assigning the clip and calling Play restarts music from the beginning, even when the same
    /// clip is already playing.
    /// </summary>
    public static void PlayMusic(AudioClip clip, bool loop = true)
    {
        AudioSource source = DefaultMusicSource;
        if (source)
        {
            source.clip = clip;
            source.loop = loop;
            source.Play();
        }
    }


    public static void StopMusic(string clipName = null)
    {

        if (Instance == null)
            return;

        if (string.IsNullOrEmpty(clipName))
        {
            var music = Instance.MusicSource;
            music.Stop();
        }
        else
        {
            var music = Instance.MusicSource;
            if (music.clip != null && music.clip.name == clipName)
            {
                music.Stop();
            }
        }
    }

    /// <summary>
    /// Only stores the flag; effects that are already playing continue.
    /// </summary>
    public static void SetSoundMute(bool b)
    {
        SoundMute = b;
        PlayerPrefs.SetInt("SoundMute", b ? 1 : 0);
    }


    /// <summary>
    /// Also mutes the music source, so current music is silenced or restored at once, while
    /// PlayMusic(string) refuses new music while the flag is set.
    /// </summary>
    public static void SetMusicMute(bool b)
    {
        MusicMute = b;
        PlayerPrefs.SetInt("MusicMute", b ? 1 : 0);
        var source = DefaultMusicSource;
        source.mute = b;
    }



}
