/*
 * Copies the parent canvas's RectTransform size onto this object once, at Start.
 */
using UnityEngine;

public class ImageResized : MonoBehaviour {

    [SerializeField] private Canvas parentCanvas;

	void Start () {
        this.GetComponent<RectTransform>().sizeDelta = parentCanvas.GetComponent<RectTransform>().sizeDelta;
	}

	void Update () {
	}
}
