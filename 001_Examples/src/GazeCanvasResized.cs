using UnityEngine;
using UnityEngine.UI;

public class GazeCanvasResized : MonoBehaviour
{
    [SerializeField]
    private CanvasScaler thisCanvas;
    // Use this for initialization
    void Awake()
    {
        float width = Screen.width;
        float height = Screen.height;
        // The reference resolution matches the current screen, so the canvas scaler keeps a 1:1
        // pixel mapping on this display.
        thisCanvas.referenceResolution = new Vector2(width, height);


    }
    // Update is called once per frame
    void Update()
    {
    }
}
