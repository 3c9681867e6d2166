/*
 * Drives the title screen. The experiment button is usable and fully bright only while both
 * PlayerName and PlayerAge are non-empty; Start checks this and Update keeps it current. Update
 * also handles Escape to quit and T to show only the title canvas. Click handlers play selectSE,
 * set StaticVariableField_For_GazeTest.PlayMode where needed and load a scene. The disabilities
 * toggle is mirrored into the static field and saved under KEY.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class TitleBtnManager : MonoBehaviour
{
    [SerializeField]
    AudioSource selectSE;
    [SerializeField]
    Canvas titleCanvas;
    [SerializeField]
    Canvas optionCanvas;
    [SerializeField]
    Canvas rankingCanvas;
    [SerializeField]
    Canvas scoreGraphCanvas;
    [SerializeField]
    Button experimentBtn;
    [SerializeField]
    Image experimentBtn_image;
    [SerializeField]
    TMP_Text experimentBtn_txt;
    [SerializeField]
    Toggle disabilitiesToggle;

    /// <summary>
    /// Remembers the button's current state so Update restyles it only when the result of the name
    /// and age check changes.
    /// </summary>
    bool experimentEnabled_bool;
    Color onColor = new Color(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// No alpha is given, so both colours are opaque; offColor greys out the button's image and
    /// label.
    /// </summary>
    Color offColor = new Color(0.5f, 0.5f, 0.5f);

    private string KEY = "Disabilities";

    // Start is called before the first frame update
    void Start()
    {
        if(StaticVariableField_For_GazeTest.PlayerName != string.Empty && StaticVariableField_For_GazeTest.PlayerAge != string.Empty)
        {
            experimentBtn.enabled = true;
            experimentBtn_image.color = onColor;
            experimentBtn_txt.color = onColor;
            experimentEnabled_bool = true;
        }

        // This is the exact complement of the check above, so exactly one of the two blocks runs.
        if(StaticVariableField_For_GazeTest.PlayerName == string.Empty || StaticVariableField_For_GazeTest.PlayerAge == string.Empty)
        {
            experimentBtn.enabled = false;
            experimentBtn_image.color = offColor;
            experimentBtn_txt.color = offColor;
            experimentEnabled_bool = false;
        }

        // Restores the saved toggle state, or false when nothing has been saved yet.
        disabilitiesToggle.isOn = SaveGame.Load<bool>(KEY, false);
    }

    // Update is called once per frame
    void Update()
    {
        //タイトル画面でESCキーでアプリケーション終了
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Quit has no effect in the Unity editor, so there the sound below still plays.
            Application.Quit();
            selectSE.Play();
        }

        if(Input.GetKeyDown(KeyCode.T))
        {
            titleCanvas.enabled = true;
            optionCanvas.enabled = false;
            rankingCanvas.enabled = false;
            scoreGraphCanvas.enabled = false;

            selectSE.Play();
        }

        // Re-checked every frame so the button follows later changes to PlayerName or PlayerAge,
        // such as those made by ChangedInputField in InputPlayerName and InputPlayerAge.
        if(StaticVariableField_For_GazeTest.PlayerName != string.Empty && StaticVariableField_For_GazeTest.PlayerAge != string.Empty)
        {
            if(experimentEnabled_bool==false)
            {
                experimentBtn.enabled = true;
                experimentBtn_image.color = onColor;
                experimentBtn_txt.color = onColor;
                experimentEnabled_bool = true;
            }
        }
        else if(StaticVariableField_For_GazeTest.PlayerName == string.Empty || StaticVariableField_For_GazeTest.PlayerAge == string.Empty)
        {
            if(experimentEnabled_bool==true)
            {
                experimentBtn.enabled = false;
                experimentBtn_image.color = offColor;
                experimentBtn_txt.color = offColor;
                experimentEnabled_bool = false;
            }
        }
    }

    public void ClickedGazeTestBtn()
    {
        selectSE.Play();
        // All three test buttons load the same scene and differ only in this string;
        // TitleManager.Awake compares it against the exact text "Both".
        StaticVariableField_For_GazeTest.PlayMode = "Gaze";
        SceneManager.LoadScene("GazeTestScene");
    }

    public void ClickedGazeFollowingTestBtn()
    {
        selectSE.Play();
        StaticVariableField_For_GazeTest.PlayMode = "Following";
        SceneManager.LoadScene("GazeTestScene");
    }

    public void ClickedBothGazeAndFollowingTestBtn()
    {
        selectSE.Play();
        StaticVariableField_For_GazeTest.PlayMode = "Both";
        SceneManager.LoadScene("GazeTestScene");
    }

    public void ClickedWordInputBtn()
    {
        selectSE.Play();
        SceneManager.LoadScene("WordPadScene");
    }

    public void ChangedToggleValue()
    {
        StaticVariableField_For_GazeTest.DisabilitiesEnabled = disabilitiesToggle.isOn;
        SaveGame.Save<bool>(KEY, StaticVariableField_For_GazeTest.DisabilitiesEnabled);
        Debug.Log(StaticVariableField_For_GazeTest.DisabilitiesEnabled.ToString());
    }
}
