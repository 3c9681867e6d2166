/*
 * Switches between the main canvas and either the ranking or the score-graph canvas by toggling
 * Canvas.enabled, playing selectSE on each click. Each handler touches only two canvases:
 * ClickedBackBtn pairs with the ranking canvas and ClickedScoreGraphBackBtn with the score-graph
 * canvas.
 */
using UnityEngine;
using TMPro;

public class RankingBtn : MonoBehaviour
{
    [SerializeField]
    Canvas mainCanvas;
    [SerializeField]
    Canvas rankingCanvas;
    [SerializeField]
    Canvas scoreGraphCanvas;
    [SerializeField]
    AudioSource selectSE;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClickedRankingBtn()
    {
        mainCanvas.enabled = false;
        rankingCanvas.enabled = true;

        selectSE.Play();
    }

    public void ClickedScoreGraphBtn()
    {
        mainCanvas.enabled = false;
        scoreGraphCanvas.enabled = true;

        selectSE.Play();
    }

    public void ClickedBackBtn()
    {
        mainCanvas.enabled = true;
        rankingCanvas.enabled = false;

        selectSE.Play();
    }

    public void ClickedScoreGraphBackBtn()
    {
        mainCanvas.enabled = true;
        scoreGraphCanvas.enabled = false;

        selectSE.Play();
    }
}
