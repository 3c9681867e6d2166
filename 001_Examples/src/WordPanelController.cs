/*
 * Drives a word panel that can be typed by clicking it or by hovering on it. Once
 * Manager.EndCountDown allows hovering, a timer runs. From
 * StaticVariableField_For_GazeTest.STARTTIME the gazeCircle appears and shrinks. At MAXTIME the
 * panel fires its Pressed animation, appends thisWord to Manager.Input_list, speaks it through the
 * VoiceSESet found in the scene and sets Manager.Input_Words. After either path, a coroutine
 * zeroes the timer and blocks hover counting for one second.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class WordPanelController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string thisWord;
    [SerializeField] Image gazeCircle;
    [SerializeField] TMP_Text thisWordText;

    bool mouseOver;
    bool delayFlag;
    float circleScale;
    float time;
    float gazeDelayTime;
    Vector3 gazeCircleScale;
    AudioSource selectSE;
    VoiceSESet voiceSESet;
    Button thisBtn;
    Animator anim;

    void Start()
    {
        time = 0f;
        gazeDelayTime = 0.1f;
        circleScale = 0f;
        delayFlag = false;

        mouseOver = false;

        gazeCircleScale = gazeCircle.transform.localScale;

        thisWordText.text = thisWord;
        selectSE = GameObject.Find("SoundObjects/SelectSEObject").GetComponent<AudioSource>();
        voiceSESet = GameObject.Find("SoundObjects/VoiceSEObject").GetComponent<VoiceSESet>();
        thisBtn = GetComponent<Button>();
        thisBtn.onClick.AddListener(Clicked);
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        if (mouseOver && !delayFlag)
        {
            time += Time.deltaTime;
            if (time >= StaticVariableField_For_GazeTest.STARTTIME)
            {
                
                if (!gazeCircle.enabled)
                {
                    gazeCircle.enabled = true;
                }
                
                // The circle shrinks linearly from its stored size to zero over the second after
                // STARTTIME. For example, a stored x of 1, STARTTIME 0.5 and time 0.8 give 0.7.
                circleScale = gazeCircleScale.x - (time - StaticVariableField_For_GazeTest.STARTTIME) * gazeCircleScale.x;
                gazeCircle.transform.localScale = new Vector3(circleScale, circleScale);
                
                if (time >= StaticVariableField_For_GazeTest.MAXTIME)
                {
                    anim.SetTrigger("Pressed");
                    Manager.Input_list.Add(thisWord);
                    voiceSESet.PlayVoiceSound(thisWord);
                    Manager.Input_Words = true;
                    StartCoroutine("Delay_AnimClecked");
                }
            }
        }
    }

    public void Clicked() {
        Manager.Input_list.Add(thisWord);
        voiceSESet.PlayVoiceSound(thisWord);
        Manager.Input_Words = true;

        StartCoroutine("Delay");

        // Counts into NotDetectingEyes_int the clicks made while Exe_Awake.DetectingEyes_bool is
        // false.
        if (!Exe_Awake.DetectingEyes_bool)
        {
            StaticVariableField_For_GazeTest.NotDetectingEyes_int++;
        }
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover registers only once Manager.EndCountDown is true. A pointer already inside when it
        // turns true must exit and enter again.
        if (Manager.EndCountDown)
        {
            mouseOver = true;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseOver = false;
        gazeCircle.transform.localScale = gazeCircleScale;
        gazeCircle.enabled = false;
        if (gazeCircle.enabled)
        {
            gazeCircle.enabled = false;
        }
        time = 0;
    }


    private System.Collections.IEnumerator Delay()
    {
        time = 0;
        delayFlag = true;
        yield return new WaitForSeconds(1);
        delayFlag = false;
    }

        private System.Collections.IEnumerator Delay_AnimClecked()
    {
        time = 0;
        delayFlag = true;
        yield return new WaitForSeconds(0.2f);
        anim.SetTrigger("Highlighted");

        yield return new WaitForSeconds(0.8f);
        delayFlag = false;
    }
}
