/*
 * Drives one target on the canvas through a timed life: it grows in over the first second, then
 * shows an exclamation mark and plays a sound before two seconds have passed. After that it moves
 * outward in its facing direction, accelerating, on each frame the pointer is over it, and records
 * its own position and the mouse position every moving frame. At half the canvas height from its
 * parent's origin it decelerates, enables its Animator and plays the dig sound. DestroyThisObject
 * passes the recorded lists to Calculation once; Created must be called first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class GazeFollowObject_States : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private const float APPEARANCETIME = 1.0f;  // 登場までの時間
    private const float DELAYTIME = 2.0f;   // 登場後、動き出すまでの時間
    /// <summary>
    /// Growth stops only once speed exceeds this, so the speed can overshoot it by up to 10%.
    /// </summary>
    private const float MOVESPEED_flo = 3.0f;   // 改善された加速スピード
    /// <summary>
    /// Per-call growth factor while moving; from 0.01 the speed passes 3 after about 60 calls,
    /// since 1.1^60 is about 304.
    /// </summary>
    private const float MAGNIFICATION_PLUS = 1.1f;  // 拡大率
    /// <summary>
    /// Per-frame factor while stopping; the speed is zeroed once it falls to 0.01 or below.
    /// </summary>
    private const float MAGNIFICATION_MINUS = 0.8f; // 拡大率

    [SerializeField]
    private Animator anim;
    [SerializeField]
    private GameObject ExclamationMark_obj;    // びっくりマーク格納変数
    [SerializeField]
    private GameObject soilSmokeParticle_obj;

    /// <summary>
    /// The spawn angle from Created, truncated to int and sent along with the recorded data.
    /// </summary>
    private int sendRot_int;
    private float firstSpeed;
    private float time_flo; // 生成されてからの時間
    private float rad;
    private float maxMoveDistance;  // 最大移動距離
    private float moveDistance;     // 移動距離
    private float walkRot_flo;
    private float walkTime_flo;

    /// <summary>
    /// Makes DestroyThisObject send the data only once even if it is called again.
    /// </summary>
    private bool calc_bool;
    private bool move_bool; // 動くかどうかのフラグ
    private bool foundSE_bool;  // 発見SEを再生したかどうかのフラグ

    private Vector2 parentCanvasScale_vec2;
    private Vector3 directionOfTravel_vec3; // 移動方向
    private Vector3 localRot;

    private List<float> thisPosX;
    private List<float> thisPosY;
    private List<float> gazeX;
    private List<float> gazeY;

    private Calculation calculation;
    private RectTransform rectTransform;    // オブジェクトの位置取得
    private AudioSource foundSE_aSource;   // 発見SE
    private AudioSource runAwaySE_aSource;    // 逃走SE
    private AudioSource digSE_aSource;    // 捕獲SE

    private GameObject exclamationMark; // 生成されるびっくりマーク格納変数
    private GameObject soilSmoke;   // 土埃のパーティクル


    private bool onMouse_bool;  // マウスが上にあるかどうかのフラグ

    // Start is called before the first frame update
    void Start()
    {
        // The Animator stays off until Stop has brought the speed to 0.
        anim.enabled = false;

        calc_bool = false;
        move_bool = true;
        foundSE_bool = false;
        onMouse_bool = false;

        firstSpeed = 0.01f;
        time_flo = 0;
        walkRot_flo = 0;
        walkTime_flo = 0;
        moveDistance = 0;

        thisPosX = new List<float>();
        thisPosY = new List<float>();
        gazeX = new List<float>();
        gazeY = new List<float>();

        // GameObject.Find returns null when a path is missing, and GetComponent on that null then
        // throws.
        foundSE_aSource = GameObject.Find("SoundObjects/FoundSEObject").GetComponent<AudioSource>();
        runAwaySE_aSource = GameObject.Find("SoundObjects/RunAwaySEObject").GetComponent<AudioSource>();
        digSE_aSource = GameObject.Find("SoundObjects/DigSEObject").GetComponent<AudioSource>();
    }

    // 生成時
    public void Created(float rot)
    {
        // The spawner calls this before Start runs; Start does not touch any field set here.
        sendRot_int = (int)rot;
        rad = Mathf.Deg2Rad;
        rectTransform = GetComponent<RectTransform>();
        transform.eulerAngles = new Vector3(0, 0, rot);
        // The local up direction rotated by rot degrees about z: rot 0 gives (0,1) and rot 90
        // gives (-1,0), matching the z rotation set above.
        directionOfTravel_vec3 = new Vector3(-Mathf.Sin(rad * rot), Mathf.Cos(rad * rot), 0); // ラジアン角だから変換してね
        calculation = GameObject.Find("ScriptObject").GetComponent<Calculation>();
        parentCanvasScale_vec2 = GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta;                               // キャンパスサイズ
        maxMoveDistance = parentCanvasScale_vec2.y / 2.0f;
        // Base rotation that the walking wobble is added to on each moving frame.
        localRot = transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        time_flo += Time.deltaTime;

        // 経過時間 <= 1.0秒
        if (time_flo <= APPEARANCETIME)
        {
            // The scale equals the elapsed seconds, so it grows linearly toward 1 over the first
            // second.
            ScaleChange(time_flo);
        }
        // 1.0秒 < 経過時間 < 2.0秒
        else if (time_flo > APPEARANCETIME && time_flo < DELAYTIME)
        {
            // 発見SEが再生されていない && ねずみが生成された時に呼ばれるメソッド
            if (!foundSE_bool)
            {
                foundSE_aSource.Play(); // 発見SE再生

                exclamationMark = Instantiate(ExclamationMark_obj, Vector3.zero, Quaternion.identity);
                exclamationMark.transform.parent = this.transform;
                Vector3 exclamationMark_pos = new Vector3(40, 40, 0);   // ねずみ生成時回転に合ったびっくりマーク生成ポイント
                // Angles above 180 put the mark on the left at x = -40 instead of the right.
                if (this.transform.localEulerAngles.z > 180)
                {
                    exclamationMark_pos.x = -40.0f;
                }
                exclamationMark.transform.localPosition = exclamationMark_pos;
                exclamationMark.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                foundSE_bool = true;
            }

        }
        // 2.0秒 <= 経過時間
        else if (time_flo >= DELAYTIME)
        {
            // 2.0秒 <= 経過時間 && 動くフラグ && マウス上にあるフラグ
            if (move_bool && onMouse_bool)
            {
                // After Destroy, Unity's null check reports the mark as null from the next frame
                // on, so the dust is spawned only on the first moving frame.
                if (exclamationMark != null)
                {
                    Destroy(exclamationMark); // マウスが入った場合にびっくりマークは消える

                    soilSmoke = Instantiate(soilSmokeParticle_obj, Vector3.zero, Quaternion.identity);
                    soilSmoke.transform.parent = this.gameObject.transform;
                    soilSmoke.transform.localScale = new Vector3(100, 100, 100);
                    soilSmoke.transform.localPosition = new Vector3(0, -35, 0);
                    soilSmoke.transform.localEulerAngles = new Vector3(0, 0, 180);

                }
                // Runs only while the pointer is over the object, so it stops advancing when the
                // pointer leaves.
                Move(MOVESPEED_flo);
            }
        }

        // 最大移動距離 <= 移動距離
        if (maxMoveDistance <= moveDistance)
        {
            // Once the limit is reached movement never resumes, and Stop runs on every frame after
            // that.
            move_bool = false;
            if (runAwaySE_aSource.isPlaying)
            {
                runAwaySE_aSource.Stop();
                soilSmoke.GetComponent<ParticleSystem>().Stop();
            }
            Stop();
        }
    }

    //-----		登場時の拡大		-----
    private void ScaleChange(float f)
    {
        transform.localScale = new Vector3(f, f, f);
    }

    //-----		加速移動		-----
    private void Move(float speed)
    {
        if (firstSpeed <= speed)
        {
            firstSpeed = firstSpeed * MAGNIFICATION_PLUS;
        }

        if (!runAwaySE_aSource.isPlaying)
        {
            runAwaySE_aSource.Play();
        }

        walkTime_flo += Time.deltaTime;
        // A wobble of up to ±3 degrees, with a period of 0.5 s of moving time.
        walkRot_flo = Mathf.Sin(walkTime_flo * Mathf.PI * 4) * 3;
        Debug.Log("mathf : " + Mathf.Sin(walkTime_flo * Mathf.PI * 4).ToString("N2"));

        // 移動
        transform.localPosition += directionOfTravel_vec3 * firstSpeed;
        transform.localEulerAngles = new Vector3(localRot.x, localRot.y, localRot.z + walkRot_flo);
        // Distance from the parent's origin, which is where the spawner places the object.
        moveDistance = Mathf.Sqrt(Mathf.Pow(transform.localPosition.x, 2) + Mathf.Pow(transform.localPosition.y, 2));
        // The object's position is read in world space, while the mouse position is in screen
        // pixels.
        thisPosX.Add(transform.position.x);
        thisPosY.Add(transform.position.y);
        gazeX.Add(Input.mousePosition.x);
        gazeY.Add(Input.mousePosition.y);
    }

    //-----		停止		-----
    // オブジェクトが止まるとき
    private void Stop()
    {
        // Speed drops by 20% per frame; on the frame after it reaches 0 the else branch enables
        // the Animator, starts the dig sound if it is idle and sets the destroy animation flag.
        if (firstSpeed > 0)
        {
            firstSpeed = firstSpeed * MAGNIFICATION_MINUS;
            if (firstSpeed <= 0.01f)
            {
                firstSpeed = 0;
            }
        }
        else
        {
            firstSpeed = 0.0f;

            anim.enabled = true;

            if (!digSE_aSource.isPlaying)
            {
                digSE_aSource.Play();
            }

            anim.SetBool("GazeFollowObjectDestroy", true);  // 消滅時のアニメーションへ遷移
        }

        // 移動
        transform.localPosition += directionOfTravel_vec3 * firstSpeed;
    }

    // このオブジェクトを消す
    public void DestroyThisObject()
    {
        if (!calc_bool)
        {
            calculation.GetData(thisPosX, thisPosY, gazeX, gazeY, sendRot_int);
            calc_bool = true;
        }
        Destroy(this.gameObject);
    }

    //-----		イベント		-----
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Entering again restarts the acceleration from 0.01.
        onMouse_bool = true;

        // スピードリセット
        firstSpeed = 0.01f;
        // 土煙パーティクル再生
        if (soilSmoke != null)
        {
            soilSmoke.GetComponent<ParticleSystem>().Play();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving stops the Move calls and the dust but keeps the current speed.
        onMouse_bool = false;

        if (soilSmoke != null)
        {
            soilSmoke.GetComponent<ParticleSystem>().Stop();
        }
    }
}
