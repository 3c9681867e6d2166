/*
 * Turns a one-second pointer dwell into a kana input. While the pointer is over this object,
 * Update adds frame time to a counter shown on the slider. At one second it plays Select_Se,
 * appends え to Manager.Input_list, sets Manager.Input_Words and starts Delay, which zeroes the
 * counter and blocks counting for another second, so a held pointer repeats the input about every
 * two seconds. OnPointerExit stops Delay and resets the flags; if an input was made, it adds the
 * time since the first input of that hover to Manager.Out_Time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class E : MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
{
    bool on_point_enter;
    float time;
    public Slider slider;
    public AudioClip Select_Se;
    float out_time;
    bool time_count;
    bool inputed_word;
    bool Delay_flag;

    // Use this for initialization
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
            if (on_point_enter == true)
            {
                time += Time.deltaTime;
            }
            else if (on_point_enter == false)
            {
                time = 0;
            }

            if (time >= 1)
            {
                GetComponent<AudioSource>().PlayOneShot(Select_Se);
                Manager.Input_list.Add("え");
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

        if (time_count == true)
        {
            out_time += Time.deltaTime;
        }
    }

    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        on_point_enter = true;
    }

    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        on_point_enter = false;
        // Stopping Delay by name keeps a pending Delay from setting on_point_enter back to true
        // after the pointer has left.
        StopCoroutine("Delay");
        Delay_flag = false;
        time_count = false;
        if (inputed_word == true)
        {
            Manager.Out_Time.Add(out_time);
            out_time = 0;
            inputed_word = false;
        }
    }

    IEnumerator Delay()
    {
        time = 0;
        on_point_enter = false;
        yield return new WaitForSeconds(1.0f);
        Delay_flag = false;
        on_point_enter = true;
    }

}
