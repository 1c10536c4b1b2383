/*
 * Holds one music AudioSource and four clips in static fields so other scripts can switch the
 * background track. Start must have run before SetLvl is called.
 */
using UnityEngine;

public class BGMAudioController : MonoBehaviour
{
    public static AudioClip[] MusicClip;
    public static AudioSource MusicSource;
    void Start()
    {
        MusicClip = new AudioClip[4];
        MusicClip[0] = Resources.Load<AudioClip>("Audio/splash");
        MusicClip[1] = Resources.Load<AudioClip>("Audio/lp1");
        MusicClip[2] = Resources.Load<AudioClip>("Audio/lp2");
        MusicClip[3] = Resources.Load<AudioClip>("Audio/lp3");
        MusicSource = transform.gameObject.GetComponent<AudioSource>();
        MusicSource.clip = MusicClip[0];
        MusicSource.Play();
    }

    public static void SetLvl(int curLvl)
    {
        // Levels 0 to 2 play clip level+1, which skips the splash clip at index 0. Any other
        // value, such as 3 at game over, stops the music.
        if (curLvl >= 0 && curLvl <= 2)
        {
            MusicSource.clip = MusicClip[curLvl + 1];
            MusicSource.Play();
        }
        else
        {
            MusicSource.Stop();
        }
    }
    void Update()
    {
    
    }
}
