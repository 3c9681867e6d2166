/*
 * Keeps the player's age text in StaticVariableField_For_GazeTest.PlayerAge and in saved storage
 * under KEY. Start loads it into the input field, or an empty string if nothing is saved, and
 * ChangedInputField writes each edit back to both.
 */
using UnityEngine;
using TMPro;
using BayatGames.SaveGameFree;

public class InputPlayerAge : MonoBehaviour
{
    private const string KEY = "PlayerAge";

    [SerializeField]
    TMP_InputField inputfield;

    void Start()
    {
        StaticVariableField_For_GazeTest.PlayerAge = SaveGame.Load<string>(KEY, string.Empty);
        inputfield.text = StaticVariableField_For_GazeTest.PlayerAge;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangedInputField()
    {
        StaticVariableField_For_GazeTest.PlayerAge = inputfield.text;

        SaveGame.Save<string>(KEY, StaticVariableField_For_GazeTest.PlayerAge);
    }
}
