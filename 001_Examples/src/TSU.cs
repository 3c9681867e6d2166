/*
 * Provides a hover-to-type key for つ. One continuous second under the pointer plays Select_Se,
 * appends つ to Manager.Input_list and sets Manager.Input_Words, and it adds a SerialManager write
 * when Manager.Vibe is true. Each entry triggers a one-second Delay lockout after which counting
 * restarts automatically, so lingering on the key repeats つ about every two seconds. Exiting stops
 * the lockout and, if anything was typed, stores the time since the hover's first entry in
 * Manager.Out_Time.
 */
using UnityEngine;

using UnityEngine.UI;

using UnityEngine.EventSystems;

public class TSU : MonoBehaviour,
                                  IPointerEnterHandler,
                                  IPointerExitHandler
{
    bool on_point_enter;//マウスポイントが乗った時Update内の処理開始
    float time;//タイマーカウンター
    public Slider slider;//スライダーオブジェクト取得用変数
    public AudioClip Select_Se;//Inspector内
    float out_time;
    bool time_count;//貼り付け時のタイマーカウント
    bool inputed_word;
    bool Delay_flag;
    void Start()
    {
        on_point_enter = false;
        time = 0;
        inputed_word = false;
        time_count = false;
        out_time = 0;
    }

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
                // Leaving makes this branch discard partial dwell time on the next frame, so a
                // return always needs a full second again.
                time = 0;
            }

            if (time >= 1)
            {
                GetComponent<AudioSource>().PlayOneShot(Select_Se);
                Manager.Input_list.Add("つ");

                if (Manager.Vibe == true)
                {
                    SerialManager.Write("9");
                }
                Delay_flag = true;
                StartCoroutine("Delay");
                Manager.Input_Words = true;//入力有か
                inputed_word = true;
                time_count = true;
            }
        }

        if (time_count == true)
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

    private System.Collections.IEnumerator Delay()
    {
        time = 0;
        on_point_enter = false;
        yield return new WaitForSeconds(1);
        Delay_flag = false;
        // Restoring the flag without a pointer event lets a pointer that never left begin counting
        // the next dwell straight away.
        on_point_enter = true;
    }
}
