/*
 * Holds static values shared between scenes and keeps its object alive across scene loads. Start
 * sets Name to "not", fills Use_VibeMan with 0 to 5 and sets Game_Counter to 6.
 */
using System.Collections.Generic;
using UnityEngine;

public class DontDestroy_object : MonoBehaviour
{
    public static string Name;
    public static bool Load_Name;
    public static bool Reset_Use_VIbeMan;
    public static List<int> Use_VibeMan;
    public static int Game_Counter;

    // Start is called before the first frame update
    void Start()
    {
        Name = "not";
        DontDestroyOnLoad(gameObject);
        Load_Name = false;
        Use_VibeMan = new List<int>();
        for (int i = 0; i< 6; i++)
        {
           Use_VibeMan.Add(i);
        }
        Reset_Use_VIbeMan = false;
        Game_Counter = 6;
    }

    // Update is called once per frame
    void Update()
    {
        // Any code that sets Reset_Use_VIbeMan gets that list and counter rebuilt on the next
        // frame, after which the flag is cleared.
        if (Reset_Use_VIbeMan == true)
        {
            Use_VibeMan.Clear();
            for (int i = 0; i < 6; i++)
            {
                Use_VibeMan.Add(i);
            }
            Game_Counter = 6;
            Reset_Use_VIbeMan = false;
        }
    }

    public void Reset()
    {
    }
}
