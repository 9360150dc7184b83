using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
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

        if (PlayerPrefs.GetInt("Music") == 0)
            PlayBackgoundSound();
        else
            StopBackgoundSound();
    }

    public void PlayBackgoundSound(bool isPlay)
    {
        if (isPlay)
            BackgroundSound.Play();
        else
            BackgroundSound.Pause();
    }

    public void PlaySound(SoundTypes type)
    {
        if (PlayerPrefs.GetInt("Sound") != 0)
            return;

        switch (type)
        {
            case SoundTypes.Flagpole:
                GetAudioSource(Flagpole);
                break;
            case SoundTypes.PlayerFal:
                GetAudioSource(PlayerFal);
                break;
            case SoundTypes.Bump:
                GetAudioSource(Bump);
                break;
            case SoundTypes.Pause:
                GetAudioSource(Pause);
                break;
            case SoundTypes.Pipe:
                GetAudioSource(Pipe);
                break;
            case SoundTypes.SmallJump:
                GetAudioSource(SmallJump);
                break;
            case SoundTypes.Firework:
                GetAudioSource(Firework);
                break;
            case SoundTypes.Fire:
                GetAudioSource(Fire);
                break;
            case SoundTypes.PlayerDie:
                GetAudioSource(PlayerDie);
                break;
            case SoundTypes.BigJump:
                GetAudioSource(BigJump);
                break;
            case SoundTypes.HitCoin:
                GetAudioSource(HitCoin);
                break;
            case SoundTypes.StoneBreak:
                GetAudioSource(StoneBreak);
                break;
            case SoundTypes.Mushroom:
                GetAudioSource(Mushroom);
                break;
            case SoundTypes.MushroomAppear:
                GetAudioSource(MushroomAppear);
                break;
            case SoundTypes.GameComplete:
                GetAudioSource(GameComplete);
                break;
            case SoundTypes.Gameover:
                GetAudioSource(Gameover);
                break;
            case SoundTypes.Click:
                GetAudioSource(Click);
                break;
            case SoundTypes.KillMonster:
                GetAudioSource(KillMonster);
                break;
        }
    }

    public void GetAudioSource(AudioClip sound)
    {
        foreach (var a in AudioSources)
        {
            if (!a.isPlaying)
            {
                a.clip = sound;
                a.Play();
                return;
            }
        }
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
