/*
 * Drives an options menu whose groups of buttons each store one setting in static fields of
 * StaticVariableField_For_GazeTest, and shows the current choice by tinting that group's images.
 * Start fills three lists of images in a fixed order and then reads the stored settings back to
 * tint the matching buttons. Each click handler writes its setting, re-tints its whole group
 * through one of the four BtnImageChange methods, and plays selectSE. The last methods switch
 * between the main and option canvases by toggling which one is enabled, or quit the application.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OptionBtn : MonoBehaviour
{
    /// <summary>
    /// Played by every click handler after its work is done, so it must be assigned in the
    /// Inspector or each handler throws at its last line.
    /// </summary>
    [SerializeField] AudioSource selectSE;

    //useColorChangeObj用
    [SerializeField] Image fifteenBtnImage;
    [SerializeField] Image nineLeftBtnImage;
    [SerializeField] Image nineCenterBtnImage;
    [SerializeField] Image nineRightBtnImage;
    [SerializeField] Image sixBtnImage;
    [SerializeField] Image fourLeftBtnImage;
    [SerializeField] Image fourCenterBtnImage;
    [SerializeField] Image fourRightBtnImage;

    //TargetType用
    [SerializeField] Image defaultBtnImage;
    [SerializeField] Image narutoBtnImage;
    [SerializeField] Image flowerBtnImage;
    [SerializeField] Image shibaBtnImage;

    //DestroyAnimation用
    [SerializeField] Image AnimationONImage;
    [SerializeField] Image AnimationOFFImage;

    //followTarget用
    [SerializeField] Image followTarget3BtnImage;
    [SerializeField] Image followTarget5BtnImage;
    [SerializeField] Image followTarget7BtnImage;
    [SerializeField] Image followTarget10BtnImage;
    /// <summary>
    /// Unlike the other three groups, this list is not built in Start but filled in the Inspector.
    /// BtnImageChange_FollowTarget loops over its actual Count, so the four followTarget images are
    /// only highlighted if they have been added to it.
    /// </summary>
    [SerializeField] List<Image> btnImageList_FollowTargetNum;

    [SerializeField] Canvas mainCanvas;
    [SerializeField] Canvas optionCanvas;

    /// <summary>
    /// Pure white leaves the sprite's own colours as they are, because Image.color multiplies the
    /// sprite. The grey below darkens every channel to 30% while keeping it opaque.
    /// </summary>
    Color onColor = new Color(1.00f, 1.00f, 1.00f, 1.00f);
    Color offColor = new Color(0.30f, 0.30f, 0.30f, 1.00f);

    //keyの色を入れる.
    List<Image> btnImageList;
    //keyの色を入れる(TargetType
    List<Image> btnImageList_TargetType;
    //keyの色を入れる(Animation
    List<Image> btnImageList_Animation;

    /// <summary>
    /// Loop bounds for the groups that Start builds. Each must equal the number of case labels in
    /// its switch and the number of images in its list; a larger value makes the BtnImageChange
    /// loops index past the end.
    /// </summary>
    const int BTNNUM = 8;//ボタンの数
    const int BTNNUM_TARGETTYPE = 4;
    const int BTNNUM_ANIMATION = 2;

    /// <summary>
    /// The lists are created here rather than at declaration. Every BtnImageChange method except
    /// the follow-target one therefore relies on Start having run before any button is clicked.
    /// </summary>
    void Start()
    {
        btnImageList = new List<Image>();
        btnImageList_TargetType = new List<Image>();
        btnImageList_Animation = new List<Image>();


        //配置ボタン
        for (int Cnt = 0; Cnt < BTNNUM; Cnt++)
        {
            // Each list index is a fixed position: 0 is the 15 button, 1 to 3 are the 9 buttons
            // and 4 is the 6 button. The 4 buttons take indexes 5 to 7.
            switch (Cnt)
            {
                case 0:
                    btnImageList.Add(fifteenBtnImage);
                    break;
                case 1:
                    btnImageList.Add(nineLeftBtnImage);
                    break;
                case 2:
                    btnImageList.Add(nineCenterBtnImage);
                    break;
                case 3:
                    btnImageList.Add(nineRightBtnImage);
                    break;
                case 4:
                    btnImageList.Add(sixBtnImage);
                    break;
                case 5:
                    btnImageList.Add(fourLeftBtnImage);
                    break;
                case 6:
                    btnImageList.Add(fourCenterBtnImage);
                    break;
                case 7:
                    btnImageList.Add(fourRightBtnImage);
                    break;
            }
        }

        //ターゲットタイプボタン
        for (int Cnt = 0; Cnt < BTNNUM_TARGETTYPE; Cnt++)
        {
            switch (Cnt)
            {
                case 0:
                    btnImageList_TargetType.Add(defaultBtnImage);
                    break;
                case 1:
                    btnImageList_TargetType.Add(narutoBtnImage);
                    break;
                case 2:
                    btnImageList_TargetType.Add(flowerBtnImage);
                    break;
                case 3:
                    btnImageList_TargetType.Add(shibaBtnImage);
                    break;
            }
        }

        //アニメーションボタン
        for (int Cnt = 0; Cnt < BTNNUM_ANIMATION; Cnt++)
        {
            switch (Cnt)
            {
                case 0:
                    btnImageList_Animation.Add(AnimationONImage);
                    break;
                case 1:
                    btnImageList_Animation.Add(AnimationOFFImage);
                    break;
            }
        }




        //配置ボタンのとき
        switch (StaticVariableField_For_GazeTest.PanelPos_str)
        {
            // Both the empty string here and null below select the 15 button, matching
            // Clicked15Btn, which stores "". A string that matches none of the cases leaves every
            // position button with the colour it already has.
            case "":
                BtnImageChange(fifteenBtnImage);
                break;
            case "Left":
                BtnImageChange(nineLeftBtnImage);
                break;
            case "Center":
                BtnImageChange(nineCenterBtnImage);
                break;
            case "Right":
                BtnImageChange(nineRightBtnImage);
                break;
            case "6":
                BtnImageChange(sixBtnImage);
                break;
            case "4Left":
                BtnImageChange(fourLeftBtnImage);
                break;
            case "4Center":
                BtnImageChange(fourCenterBtnImage);
                break;
            case "4Right":
                BtnImageChange(fourRightBtnImage);
                break;
            case null:
                BtnImageChange(fifteenBtnImage);
                break;
        }

        //ターゲットタイプのとき
        switch (StaticVariableField_For_GazeTest.PanelTextureName)
        {
            // Any other texture name, including null, matches no case, so no target-type button is
            // tinted.
            case "Default":
                BtnImageChange_TargetType(defaultBtnImage);
                break;
            case "Naruto":
                BtnImageChange_TargetType(narutoBtnImage);
                break;
            case "Flower":
                BtnImageChange_TargetType(flowerBtnImage);
                break;
            case "Shiba":
                BtnImageChange_TargetType(shibaBtnImage);
                break;
        }

        //アニメーションボタンのとき
        // Exactly one of ON or OFF is always highlighted.
        if (StaticVariableField_For_GazeTest.DestroyAnimationFlag)
        {
            BtnImageChange_Animation(AnimationONImage);
        }
        else
        {
            BtnImageChange_Animation(AnimationOFFImage);
        }

        // Only 3, 5, 7 and 10 are matched, the same values the four follow-target click handlers
        // store; any other count leaves the buttons untouched.
        switch (StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING)
        {
            case 3:
                BtnImageChange_FollowTarget(followTarget3BtnImage);
                break;
            case 5:
                BtnImageChange_FollowTarget(followTarget5BtnImage);
                break;
            case 7:
                BtnImageChange_FollowTarget(followTarget7BtnImage);
                break;
            case 10:
                BtnImageChange_FollowTarget(followTarget10BtnImage);
                break;
        }

    }

    void Update()
    {

    }

    /// <summary>
    /// The position handlers all write the object count and the position string together. Start
    /// restores the highlight from the string alone, so the two must stay consistent for the shown
    /// button to match the count.
    /// </summary>
    public void Clicked15Btn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 15;
        StaticVariableField_For_GazeTest.PanelPos_str = "";
        BtnImageChange(fifteenBtnImage);
        selectSE.Play();
    }

    /// <summary>
    /// The three 9 buttons store the same count of 9 and differ only in the position string, which
    /// is what tells them apart in Start.
    /// </summary>
    public void Clicked9LBtn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 9;
        StaticVariableField_For_GazeTest.PanelPos_str = "Left";
        BtnImageChange(nineLeftBtnImage);
        selectSE.Play();
    }

    public void Clicked9CBtn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 9;
        StaticVariableField_For_GazeTest.PanelPos_str = "Center";
        BtnImageChange(nineCenterBtnImage);
        selectSE.Play();
    }

    public void Clicked9RBtn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 9;
        StaticVariableField_For_GazeTest.PanelPos_str = "Right";
        BtnImageChange(nineRightBtnImage);
        selectSE.Play();
    }

    /// <summary>
    /// The string "6" is the position key for the six-object layout, so Start can tell it apart
    /// from the 4 variants.
    /// </summary>
    public void Clicked6Btn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 6;
        StaticVariableField_For_GazeTest.PanelPos_str = "6";
        BtnImageChange(sixBtnImage);
        selectSE.Play();
    }

    public void Clicked4LBtn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 4;
        StaticVariableField_For_GazeTest.PanelPos_str = "4Left";
        BtnImageChange(fourLeftBtnImage);
        selectSE.Play();
    }

    public void Clicked4CBtn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 4;
        StaticVariableField_For_GazeTest.PanelPos_str = "4Center";
        BtnImageChange(fourCenterBtnImage);
        selectSE.Play();
    }

    public void Clicked4RBtn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM = 4;
        StaticVariableField_For_GazeTest.PanelPos_str = "4Right";
        BtnImageChange(fourRightBtnImage);
        selectSE.Play();
    }

    /// <summary>
    /// Each target-type handler stores a name that must match one of the string cases in Start
    /// exactly, including capitalisation, or the highlight is lost the next time Start runs.
    /// </summary>
    public void ClickedDefaultTargetBtn()
    {
        StaticVariableField_For_GazeTest.PanelTextureName = "Default";
        BtnImageChange_TargetType(defaultBtnImage);
        selectSE.Play();
    }

    public void ClickedNarutoTargetBtn()
    {
        StaticVariableField_For_GazeTest.PanelTextureName = "Naruto";
        BtnImageChange_TargetType(narutoBtnImage);
        selectSE.Play();
    }

    public void ClickedFlowerTargetBtn()
    {
        StaticVariableField_For_GazeTest.PanelTextureName = "Flower";
        BtnImageChange_TargetType(flowerBtnImage);
        selectSE.Play();
    }

    public void ClickedShibaTargetBtn()
    {
        StaticVariableField_For_GazeTest.PanelTextureName = "Shiba";
        BtnImageChange_TargetType(shibaBtnImage);
        selectSE.Play();
    }

    /// <summary>
    /// The flag is a plain bool, so the ON and OFF handlers always leave exactly one of the two
    /// states stored.
    /// </summary>
    public void ClickedAnimationONBtn()
    {
        StaticVariableField_For_GazeTest.DestroyAnimationFlag = true;
        BtnImageChange_Animation(AnimationONImage);
        selectSE.Play();
    }

    public void ClickedAnimationOFFBtn()
    {
        StaticVariableField_For_GazeTest.DestroyAnimationFlag = false;
        BtnImageChange_Animation(AnimationOFFImage);
        selectSE.Play();
    }

    public void ClickedFollowTarget3Btn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING = 3;
        BtnImageChange_FollowTarget(followTarget3BtnImage);
        selectSE.Play();
    }

    public void ClickedFollowTarget5Btn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING = 5;
        BtnImageChange_FollowTarget(followTarget5BtnImage);
        selectSE.Play();
    }

    public void ClickedFollowTarget7Btn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING = 7;
        BtnImageChange_FollowTarget(followTarget7BtnImage);
        selectSE.Play();
    }

    public void ClickedFollowTarget10Btn()
    {
        StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING = 10;
        BtnImageChange_FollowTarget(followTarget10BtnImage);
        selectSE.Play();
    }

    /// <summary>
    /// Tints the matching image white and every other position image grey in one pass, so calling
    /// it with a single image clears the previous selection. For example, passing sixBtnImage turns
    /// index 4 white and the other seven grey. An image that is not in the list turns all eight
    /// grey.
    /// </summary>
    public void BtnImageChange(Image image)
    {
        for (int Cnt = 0; Cnt < BTNNUM; Cnt++)
        {
            // Compares the Image references, not their appearance, so two buttons with identical
            // graphics still count as different.
            if (btnImageList[Cnt] == image)
            {
                btnImageList[Cnt].color = onColor;
            }
            else
            {
                btnImageList[Cnt].color = offColor;
            }
        }
    }

    public void BtnImageChange_TargetType(Image image)
    {
        for (int Cnt = 0; Cnt < BTNNUM_TARGETTYPE; Cnt++)
        {
            if (btnImageList_TargetType[Cnt] == image)
            {
                btnImageList_TargetType[Cnt].color = onColor;
            }
            else
            {
                btnImageList_TargetType[Cnt].color = offColor;
            }
        }
    }

    public void BtnImageChange_Animation(Image image)
    {
        for (int Cnt = 0; Cnt < BTNNUM_ANIMATION; Cnt++)
        {
            if (btnImageList_Animation[Cnt] == image)
            {
                btnImageList_Animation[Cnt].color = onColor;
            }
            else
            {
                btnImageList_Animation[Cnt].color = offColor;
            }
        }
    }

    /// <summary>
    /// Same one-on, rest-off tinting as BtnImageChange, but over the Inspector-filled list.
    /// </summary>
    public void BtnImageChange_FollowTarget(Image image)
    {
        for (int Cnt = 0; Cnt < btnImageList_FollowTargetNum.Count; Cnt++)
        {
            if (btnImageList_FollowTargetNum[Cnt] == image)
            {
                btnImageList_FollowTargetNum[Cnt].color = onColor;
            }
            else
            {
                btnImageList_FollowTargetNum[Cnt].color = offColor;
            }
        }
    }

    /// <summary>
    /// Stops a built player; in the Editor, Application.Quit has no effect, so the sound still
    /// plays there.
    /// </summary>
    public void ClickedQuitBtn()
    {
        Application.Quit();

        selectSE.Play();
    }

    public void ClickedOptionBtn()
    {
        // Only the Canvas components are disabled, so the hidden canvas stops drawing while its
        // GameObject and scripts stay active. ClickedBackBtn sets the exact opposite pair.
        mainCanvas.enabled = false;
        optionCanvas.enabled = true;

        selectSE.Play();
    }

    public void ClickedBackBtn()
    {
        mainCanvas.enabled = true;
        optionCanvas.enabled = false;

        selectSE.Play();
    }
}
