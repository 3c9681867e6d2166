/*
 * Builds a lookup at start that pairs each of the 46 kana in words with the clip at the same index
 * of voice_List. PlayVoiceSound then plays the clip for a key on this_AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoiceSESet : MonoBehaviour
{
    [SerializeField] AudioSource this_AudioSource;
    [SerializeField] List<AudioClip> voice_List;

    Dictionary<string, AudioClip> voice_Dictionary;

    private string[] words = new string[] { "あ", "い", "う", "え", "お", "か", "き", "く", "け", "こ",
                                            "さ", "し", "す", "せ", "そ", "た", "ち", "つ", "て", "と",
                                            "な", "に", "ぬ", "ね", "の", "は", "ひ", "ふ", "へ", "ほ",
                                            "ま", "み", "む", "め", "も", "や", "ゆ", "よ", "ら", "り",
                                            "る", "れ", "ろ", "わ", "を", "ん" };

    void Start()
    {
        voice_Dictionary = new Dictionary<string, AudioClip>();

        for (int i = 0; i < words.Length; i++)
        {
            voice_Dictionary.Add(words[i], voice_List[i]);
        }
    }

    void Update()
    {

    }
    public void PlayVoiceSound(string key)
    {
        // A key not in words throws KeyNotFoundException. Replacing clip before calling Play cuts
        // off any voice still sounding.
        this_AudioSource.clip = voice_Dictionary[key];
        this_AudioSource.Play();
    }


}
