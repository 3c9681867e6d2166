using UnityEngine;

public class CreateDontDestroyObject : MonoBehaviour
{
    [SerializeField]
    private GameObject dontDestroyObject;
    // Start is called before the first frame update
    void Start()
    {
        // The clone name avoids a second copy when this scene loads again, since the object
        // survives scene changes.
        if (!GameObject.Find("DontDestroyObject(Clone)"))
        {
            Instantiate(dontDestroyObject, Vector3.zero, Quaternion.identity);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
