/*
 * Turns a pointer hover into a timed input. While the pointer stays over the element, time grows
 * each frame and is shown on the slider. After one second, a sound plays and the entry is added to
 * Manager.Input_list. The Delay coroutine then pauses counting for a second before the entry can
 * repeat. When the pointer leaves, the time since the first entry is recorded in Manager.Out_Time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class I : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private bool on_point_enter;
    private float time;

    public Slider slider;

    public AudioClip Select_Se;
    private float out_time;
    private bool time_count;
    private bool inputed_word;
    private bool Delay_flag;

    // Start is called before the first frame update
    void Start()
    {
        on_point_enter = false;
        time = 0;
        inputed_word = false;
        time_count = false;
        out_time = 0;
    }

    // Update is called once per frame
    void Update()
    {
        slider.value = time;

        if (Delay_flag == false)
        {

            if (on_point_enter)
            {
                time += Time.deltaTime;


            }
            else if (on_point_enter == false)
            {
                time = 0;
            }

            // This fires once per hold, because Delay_flag blocks this branch until Delay ends,
            // and StartCoroutine runs Delay up to its first yield, which zeroes time at once.
            if (time >= 1)
            {
                GetComponent<AudioSource>().PlayOneShot(Select_Se);
                Manager.Input_list.Add("い");
                if (Manager.Vibe == true)
                {
                    SerialManager.Write("9");
                }

                Delay_flag = true;
                StartCoroutine("Delay");
                Manager.Input_Words = true;
                inputed_word = true;
                time_count = true;

            }

        }

        // out_time keeps growing across repeated entries, from the first entry until the pointer
        // leaves.
        if (time_count)
        {
            out_time += Time.deltaTime;


        }
        

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        on_point_enter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        on_point_enter = false;
        // Stopping Delay keeps it from setting on_point_enter back to true after the pointer has
        // gone.
        StopCoroutine("Delay");
        Delay_flag = false;
        time_count = false;
        if (inputed_word)
        {
            // out_time is cleared once recorded, so each value covers this hover alone.
            Manager.Out_Time.Add(out_time);
            out_time = 0;
            inputed_word = false;
        }
       

    }

    IEnumerator Delay()
    {
        time = 0;
        on_point_enter = false;
        yield return new WaitForSeconds(1);
        Delay_flag = false;
        // Restores the hover state so counting restarts from zero for a repeat entry.
        on_point_enter = true;

    }
}
