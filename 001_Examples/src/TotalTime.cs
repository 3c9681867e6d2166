/*
 * Shows the recorded game time once, after all five gaze indicators have become nonzero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TotalTime : MonoBehaviour 
{
    [SerializeField] private TextMeshProUGUI TM_thisText;

    private Text thisText;
    private bool textUpdate;

	// Use this for initialization
	void Start () 
    {
        thisText = GetComponent<Text>();
        textUpdate = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
		// 動作指標をすべて計算してから時間表示
        if(!textUpdate
            && StaticVariableField_For_GazeTest.Pl != 0 && StaticVariableField_For_GazeTest.Ps != 0
            && StaticVariableField_For_GazeTest.Pa != 0 && StaticVariableField_For_GazeTest.Pt != 0
            && StaticVariableField_For_GazeTest.Pd != 0)
        {
            // For example, a GameTime of 12.345 is shown as "タイム : 12.35s". Setting textUpdate
            // stops later frames from rewriting it.
            TM_thisText.text = "タイム : " + StaticVariableField_For_GazeTest.GameTime.ToString("N2") + "s";

            textUpdate = true;
        }
	}
}
