/*
 * Lays out 61 unit-scale copies of scoreBarImage in one row under this object, starting at the
 * same point and using the same 14.83 spacing as the score graph's bars.
 */
using UnityEngine;

public class Demo : MonoBehaviour
{
    [SerializeField]
    private GameObject scoreBarImage;

    private float createXPos;
    private float createYPos;

    private Vector3 createPos;

    // Start is called before the first frame update
    void Start()
    {
        createPos = new Vector3();
        createXPos = -445.0f;
        createYPos = -225.2f;

        // 61本
        for (int i = 0; i < 61; i++)
        {
            GameObject scoreImage = Instantiate(scoreBarImage, Vector3.zero, Quaternion.identity);
            // Parented before its local position is set, so the position is relative to this
            // object.
            scoreImage.transform.parent = this.gameObject.transform;
            scoreImage.transform.localScale = new Vector3(1, 1, 1);
            scoreImage.transform.localPosition = new Vector3(createXPos, createYPos, 0);
            createXPos += 14.83f;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
