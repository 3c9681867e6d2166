using UnityEngine;
using UnityEngine.SceneManagement;

public class DontDestroy_Checker : MonoBehaviour
{
    public GameObject Name_Holder;

    void Awake()
    {
        // Instantiate adds "(Clone)" to the name, so this finds a holder kept from an earlier
        // scene and avoids making a second one.
        if (GameObject.Find("Name_Holder(Clone)") == null)
        {
            Instantiate(Name_Holder, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
