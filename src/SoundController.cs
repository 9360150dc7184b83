/*
 * Global audio hub. Awake registers the static Instance and starts or pauses the background music
 * from the Music preference. PlaySound maps a SoundTypes value to its clip and plays it through a
 * pool of AudioSources. Any idle source is reused, and a new one is added when all are busy, so
 * overlapping effects don't cut each other off.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances wake, the last one overwrites it.
    /// </summary>
    public static SoundController Instance;

    public List<AudioSource> AudioSources;

    // BACKGROUD MUSIC
    public AudioSource BackgroundSound;

    // SOUND
    public AudioClip
        SmallJump,
        BigJump,
        HitCoin,
        StoneBreak,
        Mushroom,
        MushroomAppear,
        Gameover,
        Click,
        GameComplete,
        KillMonster,
        PlayerDie,
        Pipe,
        Firework,
        Pause,
        Bump,
        Fire,
        PlayerFal,
        Flagpole;

    void Awake()
    {
        Instance = this;

        // A Music value of 0, which is also what GetInt returns when the key is missing, means
        // music on; any other value pauses it.
        if (PlayerPrefs.GetInt("Music") == 0)
            PlayBackgoundSound();
        else
            StopBackgoundSound();
    }

    /// <summary>
    /// Pause, not Stop, so playback resumes where it left off.
    /// </summary>
    public void PlayBackgoundSound(bool isPlay)
    {
        if (isPlay)
            BackgroundSound.Play();
        else
            BackgroundSound.Pause();
    }

    public void PlaySound(SoundTypes type)
    {
        // Same rule for effects: a Sound value of 0 or a missing key plays, anything else silences
        // PlaySound. Calling PlayClip directly skips this check.
        if (PlayerPrefs.GetInt("Sound") != 0)
            return;

        // A value with no case, such as an out-of-range cast integer, plays nothing.
        switch (type)
        {
            case SoundTypes.Flagpole:
                PlayClip(Flagpole);
                break;
            case SoundTypes.PlayerFal:
                PlayClip(PlayerFal);
                break;
            case SoundTypes.Bump:
                PlayClip(Bump);
                break;
            case SoundTypes.Pause:
                PlayClip(Pause);
                break;
            case SoundTypes.Pipe:
                PlayClip(Pipe);
                break;
            case SoundTypes.SmallJump:
                PlayClip(SmallJump);
                break;
            case SoundTypes.Firework:
                PlayClip(Firework);
                break;
            case SoundTypes.Fire:
                PlayClip(Fire);
                break;
            case SoundTypes.PlayerDie:
                PlayClip(PlayerDie);
                break;
            case SoundTypes.BigJump:
                PlayClip(BigJump);
                break;
            case SoundTypes.HitCoin:
                PlayClip(HitCoin);
                break;
            case SoundTypes.StoneBreak:
                PlayClip(StoneBreak);
                break;
            case SoundTypes.Mushroom:
                PlayClip(Mushroom);
                break;
            case SoundTypes.MushroomAppear:
                PlayClip(MushroomAppear);
                break;
            case SoundTypes.GameComplete:
                PlayClip(GameComplete);
                break;
            case SoundTypes.Gameover:
                PlayClip(Gameover);
                break;
            case SoundTypes.Click:
                PlayClip(Click);
                break;
            case SoundTypes.KillMonster:
                PlayClip(KillMonster);
                break;
        }
    }

    public void PlayClip(AudioClip sound)
    {
        // The first idle source in list order is given the new clip.
        foreach (var a in AudioSources)
        {
            if (!a.isPlaying)
            {
                a.clip = sound;
                a.Play();
                return;
            }
        }
        // When every source is busy, a new one is added and kept, so the pool only grows. For
        // example, three overlapping effects with two sources create a third.
        var newAudioSource = gameObject.AddComponent<AudioSource>();
        newAudioSource.clip = sound;
        newAudioSource.Play();
        AudioSources.Add(newAudioSource);
    }

    public void StopBackgoundSound()
    {
        BackgroundSound.Pause();
    }

    public void PlayBackgoundSound()
    {
        BackgroundSound.Play();
    }
}
