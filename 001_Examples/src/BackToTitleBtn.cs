using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class BackToTitleBtn : MonoBehaviour
{

    [SerializeField] AudioSource selectSE = null;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Clicked()
    {
        selectSE.Play();
        // Loads by scene name, so the title scene must be in the build settings under exactly
        // "TitleScene".
        SceneManager.LoadScene("TitleScene");
    }


}
