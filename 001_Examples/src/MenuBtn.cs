/*
 * Each handler plays the select sound, then quits, reloads the current scene or loads the title
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuBtn : MonoBehaviour
{

    [SerializeField] private AudioSource selectSE;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClickedForceQuitBtn()
    {

        selectSE.Play();
        Application.Quit();
    }

    public void ClickedRestartBtn()
    {

        selectSE.Play();
        // Reloading by the active scene's name restarts whichever scene holds this button.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ClickedBackBtn()
    {

        selectSE.Play();
        SceneManager.LoadScene("TitleScene");
    }
}
