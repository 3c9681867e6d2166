using UnityEngine;

/// <summary>
/// Countdown sounds: countUp plays the count sound on each second of the countdown, CountEnd plays
/// the start sound.
/// </summary>
public class CountDownSE : MonoBehaviour
{
    [SerializeField] AudioClip countSE;     // カウント音
    [SerializeField] AudioClip startSE;     // スタート音

    public void countUp()
    {
        GetComponent<AudioSource>().PlayOneShot(countSE);
    }

    public void CountEnd()
    {
        GetComponent<AudioSource>().PlayOneShot(startSE);
    }
}
