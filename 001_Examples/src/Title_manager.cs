/*
 * Polls input every frame. A right mouse click loads the scene named MainScene, and the Escape key
 * calls Application.Quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Title_manager : MonoBehaviour
{

    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            SceneManager.LoadScene("MainScene");
        }

        if(Input.GetKeyDown("escape"))
        {
            Application.Quit();
        }
    }
}
