/*
 * Makes the object a gaze target, with the mouse pointer standing in for gaze. While the pointer
 * stays over its collider after the game starts, a timer runs, pointer samples are collected and a
 * circle shrinks. With DestroyAnimationFlag set, the object also spins. At MAXTIME it either
 * starts a Destroy animation or calls Count. Count reports the samples and screen position,
 * records the gaze order and removes the object. Only the first object reacts at first; the others
 * stay covered until FirstObjectDestroyed is set. Leaving the collider restarts the timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OnThisObject : MonoBehaviour
{

    [SerializeField] GameObject DisappearEffectObject;        //ボールが消える時のエフェクトを格納する変数

    private Calculation calculation;

    private bool mouseOver;         //オブジェクトの上かどうか
    /// <summary>
    /// Count writes this object's order into OrderOfGazeList at this index.
    /// </summary>
    public int ThisNum;             //順番格納用
    public bool FirstObject;        //一番最初に生成したオブジェクトかどうか

    private bool coverTrushed;          //カバーが破壊されたかどうか
    private bool destroyAnimation;  //破壊時のアニメーションが開始されているか

    private float time;     //注視時間計算用
    private float circleScale;  //円が小さくなる演出用
    private float rot;      //回転速度調節用

    private const float STARTTIME = 0.1f;
    private const float GAZETIME = 1.0f;
    private const float ROTSPEED = 0.1f;    //回転はじめるときの速度
    private const float MAXTIME = 1.1f;


    private Camera mainCamera;
    /// <summary>
    /// Pointer samples taken during the gaze, which Count hands to Calculation.
    /// </summary>
    private List<float> eyeX;
    private List<float> eyeY;

    Image gazeCircle;
    Image coverCircle;

   Image targetMarker_1;
   Image targetMarker_2;

    private Vector3 gazeCircleScale;

    //SE
    private AudioSource correctSE;

    //初期値
    private Vector3 rotation;

    private Animator thisAnimator;
    private Collider thisCollider;

    // Use this for initialization
    void Start()
    {
        mouseOver = false;
        coverTrushed = false;
        destroyAnimation = false;
        time = 0; circleScale = 0; rot = 0;
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        calculation = GameObject.Find("ScriptObject").GetComponent<Calculation>();
        correctSE = GameObject.Find("CorrectSEObject").GetComponent<AudioSource>();

        gazeCircle = transform.Find("Canvas/GazeImage").GetComponent<Image>();
        coverCircle = transform.Find("Canvas/CoverImage").GetComponent<Image>();
        targetMarker_1 = transform.Find("Canvas/TargetMarker").GetComponent<Image>();
        targetMarker_2 = transform.Find("Canvas/TargetMarker_2").GetComponent<Image>();

        thisAnimator = GetComponent<Animator>();
        thisCollider = GetComponent<Collider>();

        gazeCircleScale = gazeCircle.transform.localScale;

        eyeX = new List<float>();
        eyeY = new List<float>();

        // Objects other than the first start with the cover on and the markers hidden. Update
        // removes the cover once the first object is gone.
        if(FirstObject == false)
        {
            coverCircle.enabled = true;

            targetMarker_1.enabled = false;
            targetMarker_2.enabled = false;
        }
        else
        {
            targetMarker_1.enabled = true;
            targetMarker_2.enabled = true;
        }
        // Stored so OnMouseExit can undo the spin.
        rotation = transform.eulerAngles;

    }

    // Update is called once per frame
    void Update()
    {
      
        if (mouseOver == true && StaticVariableField_For_GazeTest.GameStart == true )
        {

            // Objects other than the first ignore gaze until the first has been counted.
            if (StaticVariableField_For_GazeTest.FirstObjectDestroyed == true || FirstObject == true)
            {
                //見つめていたら
                time += Time.deltaTime;

                // Each frame rot becomes 1.2·rot + 0.02, giving 0.02, 0.044, 0.0728 and so on, up
                // to the cap of 10.
                rot += (rot + ROTSPEED) * 0.2f;
                if (rot >= 10)
                {
                    rot = 10;
                }

                Vector3 rotNow = transform.eulerAngles;

                // Sampling and the circle start only after STARTTIME, so a brief pass over the
                // object records nothing.
                if (time >= StaticVariableField_For_GazeTest.STARTTIME)
                {

                    eyeX.Add(Input.mousePosition.x);
                    eyeY.Add(Input.mousePosition.y);
                    //円表示
                    if (gazeCircle.enabled == false)
                    {
                        gazeCircle.enabled = true;
                    }
                    if (FirstObject == true)
                    {
                        targetMarker_1.enabled = false;
                        targetMarker_2.enabled = false;
                    }

                    // The circle shrinks by its own starting size for each second past STARTTIME,
                    // so it reaches 0 one second later. For example, a start size of 2 at 0.5 s in
                    // gives 2 - 0.5·2 = 1.
                    circleScale = gazeCircleScale.x - ((time - StaticVariableField_For_GazeTest.STARTTIME) * gazeCircleScale.x);
                    gazeCircle.transform.localScale = new Vector3(circleScale, circleScale);


                    //見つめたら、既に現れていたキャラが回転する

                    if (StaticVariableField_For_GazeTest.DestroyAnimationFlag == true)
                    {
                        transform.eulerAngles = new Vector3(rotNow.x, rotNow.y, rotNow.z + rot);
                    }

                    if (time >= StaticVariableField_For_GazeTest.MAXTIME)
                    {
                        //エフェクト生成を時間内に見ていたら、カウント数を増やし、エフェクトを生成し、オブジェクトを消去

                        time = 0;

                        if (StaticVariableField_For_GazeTest.DestroyAnimationFlag == true)
                        {
                            //フラグが立っていたら、Destoryアニメーションを開始
                            thisAnimator.SetBool("Destroy", true);
                            // Turning off the collider stops further mouse-over events during the
                            // animation. destroyAnimation stops OnMouseExit from resetting the
                            // samples and the rotation.
                            thisCollider.enabled = false;
                            destroyAnimation = true;
                        }
                        else
                        {
                        Count();
                        }
                    }
                }
            }
        }

        if (coverTrushed == false)
        {
            if (StaticVariableField_For_GazeTest.FirstObjectDestroyed == true)
            {
                //カバー削除
                coverCircle.enabled = false;
                coverTrushed = true;
            }
        }
    }

    private void OnMouseOver()
    {
        //オブジェクトの上に入った時

        mouseOver = true;
    }

    private void OnMouseExit()
    {
        //オブジェクトの上から外れた時

        mouseOver = false;

        // The samples get new lists rather than being cleared, so a list already passed to
        // Calculation keeps its contents.
        if (destroyAnimation == false)
        {
            //Destroyアニメーションが開始されていないとき
            eyeX = new List<float>();
            eyeY = new List<float>();
            rot = 0;
            transform.eulerAngles = rotation;
            if (FirstObject == true)
            {
                targetMarker_1.enabled = true;
                targetMarker_2.enabled = true;
            }
        }
        gazeCircle.transform.localScale = gazeCircleScale;

        gazeCircle.enabled = false;

        time = 0;
    }


    //エフェクトを生成して、オブジェクトを消去
    public void Count()
    {
        Debug.Log("Count!!!");
        // The screen position is appended in step with the sample lists passed on the next line.
        StaticVariableField_For_GazeTest.ObjectPos.Add(mainCamera.WorldToScreenPoint(this.GetComponent<Transform>().position));
        calculation.GetObjectGazeData(eyeX, eyeY);


        correctSE.Play();

        // The order is 1-based, so the first object counted writes "1".
        StaticVariableField_For_GazeTest.OrderOfGazeList[ThisNum] = (StaticVariableField_For_GazeTest.ObjectCount+1).ToString();

        if(FirstObject == true)
        {
            StaticVariableField_For_GazeTest.FirstObjectDestroyed = true;
        }

        if (StaticVariableField_For_GazeTest.DestroyAnimationFlag == false)
        {
            // Destroy waits until the end of the frame, so the lines after it still run, including
            // the ObjectCount increment.
            DestroythisObject();
        }

        StaticVariableField_For_GazeTest.ObjectCount++;
    }


    //エフェクトを生成して消去
    public void DestroythisObject()
    {
        //エフェクト生成
        if (StaticVariableField_For_GazeTest.DestroyAnimationFlag == true)
        {
            // The effect is created only when DestroyAnimationFlag is set.
            Instantiate(DisappearEffectObject, transform.position, Quaternion.identity);
        }
        Destroy(this.gameObject);

    }

}
