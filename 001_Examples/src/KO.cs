/*
 * Enters the kana "こ" when the pointer stays on this object for one second, with the slider
 * filling meanwhile. Each entry plays Select_Se, appends the kana to Manager.Input_list, writes
 * "9" through SerialManager if Manager.Vibe is set, and starts Delay. Delay pauses counting for
 * one second, so a held pointer repeats the entry about every two seconds. When the pointer
 * leaves, the time since the first entry goes to Manager.Out_Time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;

public class KO : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler//ポインター重なっているときのイベント用のインターフェース
{
    bool on_point_enter; //ポインタが重なっているかを表すフラグ
    float time = 0; //重なってる時間
    public Slider slider; //スライダー

    public AudioClip Select_Se; //単語入力したときのSE
    float out_time = 0; //単語を見てた時間
    bool time_count; //ポインタが重なっているかを表すフラグ⇔ ポインタを外した瞬間まで選択していた時間取得するためのフラグ
    bool inputed_word;//単語が入力されたことを表すための変数
    bool Delay_flag;

    private void Start()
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
        slider.value = time; //スライダーの値を時間の加算で変化させる

        //１秒間ポインターを重ねていたら
      
            if (!Delay_flag)
            {
                if (on_point_enter)
                {
                    time += Time.deltaTime; //1秒数える
                }
                else if (!on_point_enter)
                {
                    time = 0;
                }
                // Delay runs to its first yield inside StartCoroutine, zeroing time immediately,
                // so this branch fires once per dwell.
                if (time >= 1.0f)
                {
                    GetComponent<AudioSource>().PlayOneShot(Select_Se);
                    //単語入力をリストにうpすると同時にSE再生
                    //リストへの単語入力の変更
                    Manager.Input_list.Add("こ");

                if (Manager.Vibe)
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
        // out_time is not cleared per entry: the first entry at 1 s and exit at 3.5 s add about
        // 2.5 s to Out_Time.
        if (time_count)
        {
            out_time += Time.deltaTime;//単語入力までに１秒以上かかった場合その時間を計算する
        }



    }

    //ポインターが重なった時
    public void OnPointerEnter(PointerEventData eventData)
    {
        on_point_enter = true;
    }


    //ポインターが離れたとき
    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit must stop Delay, or it would set on_point_enter back to true a moment later with no
        // pointer present, and entries would continue.
        on_point_enter = false;
        //選んでいた時間
        StopCoroutine("Delay");
        Delay_flag = false;
        time_count = false;
        if (inputed_word)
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
        yield return new WaitForSeconds(1f); //WaitForSecondsは第１引数の秒数待ってから次の処理が動く関数
        Delay_flag = false;
        on_point_enter = true;

    }

}
