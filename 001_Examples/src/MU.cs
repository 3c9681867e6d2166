/*
 * Selects the character "む" when the pointer dwells one second on this element, with the slider
 * showing progress. Each selection plays a sound, adds the character to Manager.Input_list, writes
 * "9" via SerialManager when Manager.Vibe is set, and pauses timing for one second through Delay.
 * Leaving the element stops the pause and, if anything was entered, stores the elapsed
 * post-selection time in Manager.Out_Time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MU : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    bool on_point_enter;
    float time;

    public Slider slider;

    public AudioClip Select_Se;

    float out_time;

    bool time_count;

    bool inputed_word;

    bool Delay_flag;

    void Start()
    {
        on_point_enter = false;
        time = 0f;
        inputed_word = false;
        time_count = false;
        out_time = 0f;
    }

    void Update()
    {


        //Sliderの値に時間を代入する
        slider.value = time;

        // Delay_flag is never set in Start, so it begins false and timing works from the first
        // frame.
        if (!Delay_flag)
        {
            //ポインタが上に乗っている間時間を計測する
            if (on_point_enter)
            {
                time += Time.deltaTime;
            }
            else if (!on_point_enter)
            {
                time = 0;
            }
            if (time >= 1)
            {
                GetComponent<AudioSource>().PlayOneShot(Select_Se);

                Manager.Input_list.Add("む");

                if (Manager.Vibe == true)
                {
                    SerialManager.Write("9");

                }

                Delay_flag = true;
                // StartCoroutine runs Delay up to its first yield at once, so time is already 0
                // before the next frame.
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



    //カーソルが上に重なったらtrue
    public void OnPointerEnter(PointerEventData eventData)
    {
        on_point_enter = true;
    }

    //カーソルが上から離れたらfalse
    public void OnPointerExit(PointerEventData eventData)
    {
        on_point_enter = false;//ポインタが乗っているかどうか
        StopCoroutine("Delay");
        Delay_flag = false;
        time_count = false;
        if (inputed_word == true)
        {
            Manager.Out_Time.Add(out_time);
            out_time = 0f;
            inputed_word = false;
        }
    }


    IEnumerator Delay()
    {
        time = 0;
        on_point_enter = false;
        // Holding the pointer still selects again after 1 second of cooldown plus 1 second of
        // dwell.
        yield return new WaitForSeconds(1.0f);
        Delay_flag = false;
        on_point_enter = true;
    }
}
