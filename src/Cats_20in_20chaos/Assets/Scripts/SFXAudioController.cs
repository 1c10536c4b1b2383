/*
 * Plays one-shot sound effects through the AudioSource components on this object, after Start
 * loads all seventeen clips from Resources. PlaySfx is static, so any script can trigger a sound
 * by CpAudioType. Start must have run first, and the object needs at least three AudioSource
 * components because the first three are indexed directly.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class SFXAudioController : MonoBehaviour
{
    public enum CpAudioType
    {
        Broom,
        Catch,
        Crash,
        MomRage,
        MomCleanup,
        GameOver,
        Meow
    }
    /// <summary>
    /// Clip layout as PlaySfx uses it: 0 game over, 1 broom, 2 to 3 catch, 4 crash, 5 mom rage, 6
    /// cleanup, 7 to 15 meow.
    /// </summary>
    public static AudioClip[] MusicClip;
    public static AudioSource[] MusicSource;
    void Start () {
        MusicClip = new AudioClip[17];
        MusicClip[0] = Resources.Load<AudioClip>("Audio/gameomeow");
        MusicClip[1] = Resources.Load<AudioClip>("Audio/brooom");
        MusicClip[2] = Resources.Load<AudioClip>("Audio/catch");
        MusicClip[3] = Resources.Load<AudioClip>("Audio/catch2");
        MusicClip[4] = Resources.Load<AudioClip>("Audio/crashine");
        MusicClip[5] = Resources.Load<AudioClip>("Audio/mumah");
        MusicClip[6] = Resources.Load<AudioClip>("Audio/cleanup");
        MusicClip[7] = Resources.Load<AudioClip>("Audio/c1");
        MusicClip[8] = Resources.Load<AudioClip>("Audio/c2");
        MusicClip[9] = Resources.Load<AudioClip>("Audio/c3");
        MusicClip[10] = Resources.Load<AudioClip>("Audio/c4");
        MusicClip[11] = Resources.Load<AudioClip>("Audio/c5");
        MusicClip[12] = Resources.Load<AudioClip>("Audio/c6");
        MusicClip[13] = Resources.Load<AudioClip>("Audio/c7");
        MusicClip[14] = Resources.Load<AudioClip>("Audio/c8");
        MusicClip[15] = Resources.Load<AudioClip>("Audio/p1");
        MusicClip[16] = Resources.Load<AudioClip>("Audio/p2");
        MusicSource = transform.gameObject.GetComponents<AudioSource>();
    }

    public static void PlaySfx(CpAudioType type)
    {
        AudioSource source = null;
        // Takes the first idle source of the three. When all three are busy, the sound is dropped
        // rather than cutting one off.
        if (!MusicSource[0].isPlaying)
        {
            source = MusicSource[0];
        }
        else if(!MusicSource[1].isPlaying)
        {
            source = MusicSource[1];
        }
        else if (!MusicSource[2].isPlaying)
        {
            source = MusicSource[2];
        }
        if(source == null){return;}
        switch (type)
        {
            case CpAudioType.Broom:
                source.clip = MusicClip[1];
                break;
            case CpAudioType.Catch:
                // Integer Random.Range excludes the max, so this picks clip 2 or 3.
                source.clip = MusicClip[Random.Range(2, 4)];
                break;
            case CpAudioType.Crash:
                source.clip = MusicClip[4];
                break;
            case CpAudioType.MomRage:
                source.clip = MusicClip[5];
                break;
            case CpAudioType.MomCleanup:
                source.clip = MusicClip[6];
                break;
            case CpAudioType.GameOver:
                source.clip = MusicClip[0];
                break;
            case CpAudioType.Meow:
                // Because the max is excluded, this picks any clip from 7 through 15.
                source.clip = MusicClip[Random.Range(7, 16)];
                break;

        }
        source.Play();
    }
    void Update () {
    
    }
}
