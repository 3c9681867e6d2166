/*
 * Builds the scene objects for the gaze test: a grid of textured targets for the gaze mode, result
 * copies of that grid, a shifted copy for the PDF heat map camera, and the stage and trace images
 * for the following mode. The layout, texture and target count come from
 * StaticVariableField_For_GazeTest. CreatedStartTargetObject must run before either grid result
 * method, because it sets sPos, useTex and coverTex and they reuse them. It also measures the
 * target spacing on screen and writes ObjectDistance and ObjectSize back into that static field.
 * The following-mode result method destroys the start stage and rebuilds it with the trace images.
 * It then clones the whole result canvas onto layer 11 for the PDF camera.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;

public class CreateTarget : MonoBehaviour
{
    /// <summary>
    /// Used in CreatedStartTargetObject to project the first two targets to screen space, so their
    /// pixel gap can be measured.
    /// </summary>
    public Camera MainCamera;
    /// <summary>
    /// Prefab for the 15 and 9 target layouts; bigTargetObject is used for 6 and 4.
    /// </summary>
    [SerializeField]
    private GameObject targetObject;
    [SerializeField]
    private GameObject bigTargetObject;
    /// <summary>
    /// The result prefabs follow the same split: resultTargetObject for 15 and 9 targets,
    /// resultBigTargetObject for 6 and 4.
    /// </summary>
    [SerializeField]
    private GameObject resultTargetObject;
    [SerializeField]
    private GameObject resultBigTargetObject;

    /// <summary>
    /// Each texture is paired with one of the cover sprites below, and PanelTextureName picks the
    /// pair.
    /// </summary>
    [SerializeField]
    private Texture2D defaultTexture;
    [SerializeField]
    private Texture2D narutoTexture;
    [SerializeField]
    private Texture2D flowerTexture;
    [SerializeField]
    private Texture2D shibaTexture;
    [SerializeField]
    private Sprite coverTexture_Circle;
    [SerializeField]
    private Sprite coverTexture_Naruto;
    [SerializeField]
    private Sprite coverTexture_flower;
    [SerializeField]
    private Sprite coverTexture_shiba;

    /// <summary>
    /// Receives the stage and leaf in the following mode; the result parent below receives the
    /// traces and is the object cloned for the PDF.
    /// </summary>
    [SerializeField]
    private GameObject GazeFollowingStageParentObject_obj;
    [SerializeField]
    private GameObject GazeFollowingStageResultParentObject_obj;
    [SerializeField]
    private GameObject GazeFollowingStage_obj;
    [SerializeField]
    private GameObject GazeFollowingStageLeaf_obj;
    [SerializeField]
    private GameObject gazeFollowTraceImage_obj;
    /// <summary>
    /// Only its x position is used, as the sideways offset for the PDF grid.
    /// </summary>
    [SerializeField]
    private Transform pdfforHeatMapCamera_obj;
    [SerializeField]
    private Camera pdfforHeatMapCamera;


    //調整用変数
    private List<float> createRot_list;

    //リソース作成確認用
    private bool createdStartObject;
    private bool createdResultObject;

    /// <summary>
    /// useTex, coverTex and sPos are set by CreatedStartTargetObject and reused by both grid result
    /// methods.
    /// </summary>
    private Texture2D useTex;
    private Sprite coverTex;
    private float sPos;
    //オブジェクト生成用
    private GameObject pushObject;
    /// <summary>
    /// Holds the gaze targets in creation order; index 0 and 1 are the first two columns of the top
    /// row.
    /// </summary>
    private List<GameObject> targetObjectList;
    private List<Vector3> pos;
    private GameObject stageObj;
    private GameObject stageLeafObj;
    //XMLデータ読み込み用
    private static Dictionary<string, int> dd;


    // Use this for initialization
    void Start()
    {
        createdStartObject = false;
        createdResultObject = false;
    }

	// Update is called once per frame
	void Update () {
        
    }





    //ターゲットオブジェクト生成方法

    // 一番最初の注視状態時 メッセージウィンドウが消えた後に起動
    //おおもと
    public void CreatedStartTargetObject()
    {


        // Fresh lists on each call, so a repeated call measures only the newly created targets.
        targetObjectList = new List<GameObject>();
        pos = new List<Vector3>();
        // sPos is the x of the left column for the 9, 6 and 4 layouts; the 15 layout ignores it.
        // An unmatched string leaves sPos at its previous value, which is 0 on the first call.
        switch (StaticVariableField_For_GazeTest.PanelPos_str)
        {
            case "Left":
                sPos = -6;
                break;
            case "Center":
                sPos = -3f;
                break;
            case "Right":
                sPos = 0f;
                break;
            case "6":
                sPos = -5;
                break;
            case "4Left":
                sPos = -5f;
                break;
            case "4Center":
                sPos = -2.5f;
                break;
            case "4Right":
                sPos = 0f;
                break;
        }

        // coverTex is set only inside the switch, so an unmatched name keeps the default texture
        // but also keeps whatever cover sprite was there before.
        useTex = defaultTexture;
        switch (StaticVariableField_For_GazeTest.PanelTextureName)
        {
            case "Default":
                useTex = defaultTexture;
                coverTex = coverTexture_Circle;
                break;
            case "Naruto":
                useTex = narutoTexture;
                coverTex = coverTexture_Naruto;
                break;
            case "Flower":
                useTex = flowerTexture;
                coverTex = coverTexture_flower;
                break;
            case "Shiba":
                useTex = shibaTexture;
                coverTex = coverTexture_shiba;
                break;
        }

        // Each layout is a row-major grid: i % columns picks the column and i / columns (integer
        // division) picks the row, counting down from the top. With 15 targets, i = 7 lands at x =
        // -6 + 2*3 = 0, y = 4 - 1*3 = 1, z = 35. Counts other than 15, 9, 6 and 4 create nothing.
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; i++)
        {
            switch (StaticVariableField_For_GazeTest.TOTALOBJECTNUM)
            {
                case 15:
                    pushObject = Instantiate(targetObject, new Vector3(-6 + (i % 5 * 3), 4 - ((i / 5) * 3), 35f), Quaternion.identity);
                    targetObjectList.Add(pushObject);
                    pushObject.GetComponent<OnThisObject>().ThisNum = i;
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;

                    // Only the first target created is flagged FirstObject.
                    if (i == 0)
                    {
                        pushObject.GetComponent<OnThisObject>().FirstObject = true;
                    }
                    else
                    {
                        pushObject.GetComponent<OnThisObject>().FirstObject = false;
                    }
                    break;
                // Three columns 3 units apart, starting at sPos; with Left (sPos -6), i = 4 sits
                // at x = -3, y = 1.
                case 9:
                    pushObject = Instantiate(targetObject, new Vector3(sPos + (i % 3 * 3), 4f - ((i / 3) * 3), 35f), Quaternion.identity);
                    targetObjectList.Add(pushObject);
                    pushObject.GetComponent<OnThisObject>().ThisNum = i;
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;

                    if (i == 0)
                    {
                        pushObject.GetComponent<OnThisObject>().FirstObject = true;
                    }
                    else
                    {
                        pushObject.GetComponent<OnThisObject>().FirstObject = false;
                    }
                    break;
                // Big targets in three columns 5 units apart, with the top row at y 3.3 and the
                // second row at -1.7.
                case 6:
                    pushObject = Instantiate(bigTargetObject, new Vector3(sPos + (i % 3 * 5), 3.3f - ((i / 3) * 5), 35f), Quaternion.identity);
                    targetObjectList.Add(pushObject);
                    pushObject.GetComponent<OnThisObject>().ThisNum = i;
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;

                    if (i == 0)
                    {
                        pushObject.GetComponent<OnThisObject>().FirstObject = true;
                    }
                    else
                    {
                        pushObject.GetComponent<OnThisObject>().FirstObject = false;
                    }
                    break;
                // Big targets in a 2 by 2 grid 5 units apart; with 4Center (sPos -2.5), i = 3 sits
                // at x = 2.5, y = -1.7.
                case 4:
                    pushObject = Instantiate(bigTargetObject, new Vector3(sPos + (i % 2 * 5), 3.3f - ((i / 2) * 5), 35), Quaternion.identity);
                    targetObjectList.Add(pushObject);
                    pushObject.GetComponent<OnThisObject>().ThisNum = i;
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;

                    if (i == 0)
                    {
                        pushObject.GetComponent<OnThisObject>().FirstObject = true;
                    }
                    else
                    {
                        pushObject.GetComponent<OnThisObject>().FirstObject = false;
                    }
                    break;
            }
        }

        //ターゲットの直径を設定(X座標の差)
        pos.Add(MainCamera.WorldToScreenPoint(targetObjectList[0].GetComponent<Transform>().position));
        pos.Add(MainCamera.WorldToScreenPoint(targetObjectList[1].GetComponent<Transform>().position));

        // Targets 0 and 1 are neighbours in the top row in every layout, so the x difference of
        // their screen points is the on-screen spacing in pixels; this needs at least two targets.
        // The ObjectSize line converts the last target's world scale to pixels by the ratio of
        // pixel gap to world gap: a scale of 2 with a 3-unit world gap spanning 120 pixels gives 2
        // / 3 * 120 = 80.
        StaticVariableField_For_GazeTest.ObjectDistance = pos[1].x - pos[0].x;

        //視線点と注視点を提示する大きさを設定
        StaticVariableField_For_GazeTest.ObjectSize = (pushObject.transform.localScale.x / (targetObjectList[1].GetComponent<Transform>().position.x - targetObjectList[0].GetComponent<Transform>().position.x)) * (pos[1].x - pos[0].x);

        Debug.Log("pos[1] - pos[0]: " + (pos[1].x - pos[0].x)); //画面のピクセルサイズで測定できている
        Debug.Log("オブジェクトサイズ : " + StaticVariableField_For_GazeTest.ObjectSize);

    }

    //ゲーム終了後の結果表示
    public void CreatedResultTargetObject()
    {
        // Rebuilds the same grid with the result prefabs, reusing sPos, useTex and coverTex from
        // the last CreatedStartTargetObject call; these objects are not added to targetObjectList.
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; i++)
        {
            switch (StaticVariableField_For_GazeTest.TOTALOBJECTNUM)
            {
                case 15:
                    pushObject = Instantiate(resultTargetObject, new Vector3(-6 + (i % 5 * 3), 4 - ((i / 5) * 3), 35), Quaternion.identity);
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;
                    break;
                case 9:
                    pushObject = Instantiate(resultTargetObject, new Vector3(sPos + (i % 3 * 3), 4 - ((i / 3) * 3), 35), Quaternion.identity);
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;
                    break;
                case 6:
                    pushObject = Instantiate(resultBigTargetObject, new Vector3(sPos + (i % 3 * 5), 3.3f - ((i / 3) * 5), 35), Quaternion.identity);
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;
                    break;
                case 4:
                    pushObject = Instantiate(resultBigTargetObject, new Vector3(sPos + (i % 2 * 5), 3.3f - ((i / 2) * 5), 35), Quaternion.identity);
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;
                    break;

            }
        }
    }


    //ゲーム終了後の結果表示(PDF用)
    public void CreatedResultPDFTargetObject()
    {
        // Same grid as the result view, but each x is shifted by the x of pdfforHeatMapCamera_obj.
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM; i++)
        {
            switch (StaticVariableField_For_GazeTest.TOTALOBJECTNUM)
            {
                case 15:
                    pushObject = Instantiate(resultTargetObject, new Vector3(-6 + (i % 5 * 3) + pdfforHeatMapCamera_obj.position.x, 4 - ((i / 5) * 3), 35), Quaternion.identity);
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;
                    //明示的にレイヤーを変更する
                    pushObject.layer = 11;
                    // Only direct children are moved to layer 11; deeper descendants keep their
                    // own layer. The same holds in every case below.
                    foreach (Transform child in pushObject.transform)
                    {
                        child.gameObject.layer = 11;
                    }
                    break;
                case 9:
                    pushObject = Instantiate(resultTargetObject, new Vector3(sPos + (i % 3 * 3) + pdfforHeatMapCamera_obj.position.x, 4 - ((i / 3) * 3), 35), Quaternion.identity);
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;
                    //明示的にレイヤーを変更する
                    pushObject.layer = 11;
                    foreach (Transform child in pushObject.transform)
                    {
                        child.gameObject.layer = 11;
                    }
                    break;
                case 6:
                    pushObject = Instantiate(resultBigTargetObject, new Vector3(sPos + (i % 3 * 5) + pdfforHeatMapCamera_obj.position.x, 3.3f - ((i / 3) * 5), 35), Quaternion.identity);
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;
                    //明示的にレイヤーを変更する
                    pushObject.layer = 11;
                    foreach (Transform child in pushObject.transform)
                    {
                        child.gameObject.layer = 11;
                    }
                    break;
                case 4:
                    pushObject = Instantiate(resultBigTargetObject, new Vector3(sPos + (i % 2 * 5) + pdfforHeatMapCamera_obj.position.x, 3.3f - ((i / 2) * 5), 35), Quaternion.identity);
                    pushObject.GetComponent<Renderer>().material.mainTexture = useTex;
                    pushObject.transform.Find("Canvas/CoverImage").GetComponent<Image>().sprite = coverTex;
                    //明示的にレイヤーを変更する
                    pushObject.layer = 11;
                    foreach (Transform child in pushObject.transform)
                    {
                        child.gameObject.layer = 11;
                    }
                    break;

            }
        }
    }


    //追従動作用のターゲットオブジェクト生成方法
    public void CreatedStartTargetObject_GazeFollowing()
    {
        // Assigning transform.parent keeps the world position, so the local position and scale are
        // reset afterwards to centre the stage in its parent at unit scale. SetAsFirstSibling puts
        // it first in draw order, beneath later siblings.
        stageObj = Instantiate(GazeFollowingStage_obj, Vector3.zero, Quaternion.identity);
        stageObj.transform.parent = GazeFollowingStageParentObject_obj.transform;
        stageObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        stageObj.transform.SetAsFirstSibling();
        stageObj.transform.localScale = Vector3.one;

        stageLeafObj = Instantiate(GazeFollowingStageLeaf_obj, Vector3.zero, Quaternion.identity);
        stageLeafObj.transform.parent = GazeFollowingStageParentObject_obj.transform;
        stageLeafObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        // The leaf goes to sibling index 16, later in draw order than the stage at index 0.
        stageLeafObj.transform.SetSiblingIndex(16);
        stageLeafObj.transform.localScale = Vector3.one;
    }

    //ゲーム終了後の結果表示
    public void CreatedResultTargetObject_GazeFollowing()
    {

        // Destroy takes effect at the end of the frame; the fields are reassigned below to new
        // copies under the result parent.
        Destroy(stageObj);
        Destroy(stageLeafObj);

        //動きpositionを記録しているリストを生成
        createRot_list = new List<float>();
        // The trace images are spread evenly around a full turn, at the angles the following
        // targets start from: with 7 objects the last one sits at 308.57.
        float interval = 360.0f / StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING;

        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING; i++)
        {
            //オブジェクト生成と設定

            var TraceObj = Instantiate(gazeFollowTraceImage_obj, Vector3.zero, Quaternion.identity);
            // Same parent-then-reset steps as the stage, so each trace is centred at unit scale
            // before it is rotated.
            TraceObj.transform.parent = GazeFollowingStageResultParentObject_obj.transform;
            TraceObj.transform.localPosition = new Vector3(0f, 0f, 0f);
            TraceObj.transform.localScale = Vector3.one;
            TraceObj.transform.localEulerAngles = new Vector3(0f, 0f, interval * i);
            // Each new trace is moved to index 0. The SetSiblingIndex calls below later put the
            // stage and leaf at 0 and 1, so both draw beneath every trace.
            TraceObj.transform.SetSiblingIndex(0);

        }

        // A second stage and leaf, now under the result parent, set up centred and at unit scale
        // as before.
        stageObj = Instantiate(GazeFollowingStage_obj, Vector3.zero, Quaternion.identity);
        stageObj.transform.parent = GazeFollowingStageResultParentObject_obj.transform;
        stageObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        stageObj.transform.SetAsFirstSibling();
        stageObj.transform.localScale = Vector3.one;

        stageLeafObj = Instantiate(GazeFollowingStageLeaf_obj, Vector3.zero, Quaternion.identity);
        stageLeafObj.transform.parent = GazeFollowingStageResultParentObject_obj.transform;
        stageLeafObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        stageLeafObj.transform.SetAsLastSibling();
        stageLeafObj.transform.localScale = Vector3.one;

        stageObj.transform.SetSiblingIndex(0);
        stageLeafObj.transform.SetSiblingIndex(1);

        // Clones the whole result parent, with the traces, stage and leaf included, as a separate
        // canvas drawn by pdfforHeatMapCamera at a plane distance of 36; the original canvas is
        // left as it is.
        GameObject PDFCanvasObj = Instantiate(GazeFollowingStageResultParentObject_obj, Vector3.zero, Quaternion.identity);
        PDFCanvasObj.GetComponent<Canvas>().enabled = true;
        PDFCanvasObj.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        PDFCanvasObj.GetComponent<Canvas>().worldCamera = pdfforHeatMapCamera;
        PDFCanvasObj.GetComponent<Canvas>().planeDistance = 36.0f;
        // The canvas and its direct children go to layer 11, the layer the PDF grid targets use.
        // The leaf copy is found by the "(Clone)" name Unity gives instantiated objects and moved
        // to the canvas centre.
        PDFCanvasObj.layer = 11;
        foreach (Transform child in PDFCanvasObj.transform)
        {
            child.gameObject.layer = 11;
            if (child.gameObject.name == "GazeFollowingStageLeafImage(Clone)")
            {
                child.transform.localPosition = Vector3.zero;
            }
        }
    }
}
