using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FlashText : MonoBehaviour
{
    [SerializeField]
    private TMP_Text thisText;

    private float time = 0;
    private float alfa = 1;

    private const float RAD = 3.14f;

    // Start is called before the first frame update
    void Start()
    {
        time = 0;
        alfa = 1;

        // Once agreement has been given, the prompt is removed.
        if (StaticVariableField_For_GazeTest.Agree_bool)
        {
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // Alpha follows sin over 0 to π, fading in and out, and the reset at 3.14 keeps it above
        // zero.
        alfa = Mathf.Sin(time);

        if (time >= RAD)
        {
            time = 0;
        }

        thisText.color = new Color(1, 0, 0, alfa);
    }
}
