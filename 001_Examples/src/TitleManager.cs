/*
 * On Awake, when PlayMode is "Both", copies six Save_ values in StaticVariableField_For_GazeTest
 * back into TOTALOBJECTNUM, TOTALOBJECTNUM_FOLLOWING, WORD_LOOPCOUNT, PanelPos_str,
 * DestroyAnimationFlag and PanelTextureName. Doing this in Awake puts the values in place before
 * any Start in the scene reads them.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour
{
    void Awake()
    {
        // Any other PlayMode leaves the working fields unchanged.
        if(StaticVariableField_For_GazeTest.PlayMode=="Both")
        {
            StaticVariableField_For_GazeTest.TOTALOBJECTNUM = StaticVariableField_For_GazeTest.Save_TotalObjectNum;
            StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING = StaticVariableField_For_GazeTest.Save_TotalObjectNum_Following;
            StaticVariableField_For_GazeTest.WORD_LOOPCOUNT = StaticVariableField_For_GazeTest.Save_WordLoopCount;
            StaticVariableField_For_GazeTest.PanelPos_str = StaticVariableField_For_GazeTest.Save_PanelPos_str;
            StaticVariableField_For_GazeTest.DestroyAnimationFlag = StaticVariableField_For_GazeTest.Save_Animation;
            StaticVariableField_For_GazeTest.PanelTextureName = StaticVariableField_For_GazeTest.Save_Design;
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
