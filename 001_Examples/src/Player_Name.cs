/*
 * Gets the InputField on this object at start, activates it for typing and pre-fills it from
 * DontDestroy_object.Name when DontDestroy_object.Load_Name is true. Name_log copies the current
 * text back into DontDestroy_object.Name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 6月10日　このプログラムをスタート画面に入いれる　そしてスタート
/// </summary>

public class Player_Name : MonoBehaviour
{
    private InputField inputField;//InputFieldの取得
    public static string Name;

    void Start()
    {
        name = "not";
        inputField = GetComponent<InputField>();//InputFieldを取得
        InitInputField();//InputFieldの設定
        if (DontDestroy_object.Load_Name)
        {
            inputField.text = DontDestroy_object.Name;
        }
    }

    public void Name_log()
    {
        DontDestroy_object.Name = inputField.text;
    }
    void InitInputField()
    {
        inputField.ActivateInputField();//クリックできる状態にする
    }
}
