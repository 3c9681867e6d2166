/*
 * Keeps StaticVariableField_For_GazeTest.WORD_LOOPCOUNT, a slider and a text field in step. Start
 * copies the stored count into both controls and caches the slider's range as integers.
 * ChangedSldierValue pushes slider moves into the count and the text. ChangedTextValue parses,
 * clamps and stores typed values and moves the slider, while InputText only clamps the text as it
 * is typed.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SetSliderManager : MonoBehaviour
{
    [SerializeField]
    Slider setSlider;
    [SerializeField]
    TMP_InputField setCountText;
    int minScale;
    int maxScale;

    // Start is called before the first frame update
    void Start()
    {
        setSlider.value = StaticVariableField_For_GazeTest.WORD_LOOPCOUNT;
        setCountText.text = StaticVariableField_For_GazeTest.WORD_LOOPCOUNT.ToString("N0");
        // Bounds are truncated, e.g. a maxValue of 10.9 becomes 10 when clamping typed input.
        minScale = (int)setSlider.minValue;
        maxScale = (int)setSlider.maxValue;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangedSldierValue()
    {
        // The cast drops any fraction, so a non-whole slider value of 3.7 stores 3.
        StaticVariableField_For_GazeTest.WORD_LOOPCOUNT = (int)setSlider.value;
        
        // "N0" has no decimals but adds group separators, e.g. 1200 becomes 1,200, so the
        // text handlers parse with AllowThousands.
        setCountText.text = StaticVariableField_For_GazeTest.WORD_LOOPCOUNT.ToString("N0");


        // Reassigns until the field reads back exactly the N0 string for the stored count.
        while(setCountText.text!=StaticVariableField_For_GazeTest.WORD_LOOPCOUNT.ToString("N0"))
        {
            setCountText.text = StaticVariableField_For_GazeTest.WORD_LOOPCOUNT.ToString("N0");
            Debug.Log("入った");
        }
    }

    public void ChangedTextValue()
    {
        int res;

        // A null provider means the current culture, the same one N0 formats with, so text such as
        // 1,200 written by these handlers parses back as 1200.
        if(int.TryParse(setCountText.text, System.Globalization.NumberStyles.Integer | System.Globalization.NumberStyles.AllowThousands, null, out res))
        {
            if(res>maxScale)
            {
                // Out-of-range input is clamped, e.g. with a range of 1 to 10, entering 25 stores
                // 10; the plain text written here is replaced by the N0 form below.
                setCountText.text = maxScale.ToString();
                res = maxScale;
            }
            else if(res<minScale)
            {
                setCountText.text = minScale.ToString();
                res = minScale;
            }
            StaticVariableField_For_GazeTest.WORD_LOOPCOUNT = res;
            setSlider.value = StaticVariableField_For_GazeTest.WORD_LOOPCOUNT;

            while(setCountText.text!=StaticVariableField_For_GazeTest.WORD_LOOPCOUNT.ToString("N0"))
            {
                setCountText.text = StaticVariableField_For_GazeTest.WORD_LOOPCOUNT.ToString("N0");
                Debug.Log("入った");
            }
        }
        else
        {
            Debug.Log("Errrorrr");

        }
    }

    public void InputText()
    {
        int res;

        // Empty or non-numeric text is left for the user to finish.
        if(!int.TryParse(setCountText.text, System.Globalization.NumberStyles.Integer | System.Globalization.NumberStyles.AllowThousands, null, out res))
        {
            return;
        }
        // Only the displayed text is clamped here; WORD_LOOPCOUNT and the slider change in
        // ChangedTextValue.
        if(res>maxScale)
        {
            setCountText.text = maxScale.ToString();
        }
        else if(res<minScale)
        {
            setCountText.text = minScale.ToString();
        }
    }
}
