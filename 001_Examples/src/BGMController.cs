/*
 * Fades the background music out, switches to the result clip and fades it back in. In "Both" play
 * mode it stays silent and never fades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BGMController : MonoBehaviour
{
    [SerializeField] AudioClip resultBGM;
    AudioSource thisAudioSource;

    // Start is called before the first frame update
    void Start()
    {
        thisAudioSource = GetComponent<AudioSource>();

        if(StaticVariableField_For_GazeTest.PlayMode == "Both")
        {
            thisAudioSource.volume = 0f;
        }
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    //リザルトにすすむと、BGMをなめらかにかえる
    public void BGMChange()
    {
        if(StaticVariableField_For_GazeTest.PlayMode != "Both")
        {
            StartCoroutine("Delay");
        }
    }

    IEnumerator Delay()
    {
        // Estimates frames per second from the current frame: a deltaTime of 1/60 gives max 60.
        // Stepping n by 3 per wait then takes about 20 waits each way, with the volume following 1
        // - n/max.
        int max = (int)(1 / Time.deltaTime);

        int n = 0;
        while (n <= max)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            n += 3;
            thisAudioSource.volume = 1f - (n * 1f / max);
        }

        thisAudioSource.clip = resultBGM;
        thisAudioSource.Play();

        // n counts back down from where the fade-out stopped, so the new clip rises along the same
        // curve. The volume is set to exactly 1 afterwards, because n may finish below 0.
        while (n > 0)
        {
            yield return new WaitForSeconds(Time.deltaTime);
            n -= 3;
            thisAudioSource.volume = 1f - (n * 1f / max);
        }

        thisAudioSource.volume = 1f;

        yield break;

    }
}
