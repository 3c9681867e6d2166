/*
 * Spawns the configured number of gaze-following targets one at a time, each at the parent's
 * centre with its own angle taken from a shuffled list, and ends the round after the last one is
 * destroyed. Start builds the angles and sets MaxDistanceFollowing_flo from the parent's x scale
 * and the prefab's width. Update, while GameStart is true, spawns a target, waits until it is gone
 * and then spawns the next one.
 */
using System.Collections.Generic;
using UnityEngine;

public class GazeFollowingObjectCreate : MonoBehaviour
{
    [SerializeField]
    private GameObject gazeFollowingObject_obj;
    [SerializeField]
    private GameObject parentObject_obj;

    private int createObjectCount_int;

    private bool debugBool;
    private bool createdGazeFollowingObj_bool;

    private Vector3 createPos;
    private GameObject createObject_obj;

    private List<float> createRot_list;


    // Start is called before the first frame update
    void Start()
    {
        // 生成角度
        createRot_list = new List<float>();
        // Evenly spaced angles; example: 8 objects give 45-degree steps 0, 45, ... 315.
        float rot_float = 360.0f / StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING;

        // 生成角度格納
        for (int i = 0; i < StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING; i++)
        {
            createRot_list.Add(rot_float * i);
        }

        // 生成角度のランダム化
        for (int i = 0; i < createRot_list.Count; i++)
        {
            // Each slot is swapped with a random index over the whole list, so only the order
            // changes, never the set of angles.
            int rand = UnityEngine.Random.Range(0, StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING); // 0～
            var temp = createRot_list[i];
            createRot_list[i] = createRot_list[rand];
            createRot_list[rand] = temp;
        }

        createObjectCount_int = 0;
        debugBool = false;
        createPos = new Vector3(0, 0, 0);

        // 追従オブジェクトの最大移動距離
        StaticVariableField_For_GazeTest.MaxDistanceFollowing_flo = parentObject_obj.GetComponent<Transform>().localScale.x * gazeFollowingObject_obj.GetComponent<RectTransform>().sizeDelta.x / 2.0f;

        // Outside "Following" mode the component disables itself, so Update never spawns anything.
        if (StaticVariableField_For_GazeTest.PlayMode != "Following")
        {
            this.gameObject.GetComponent<GazeFollowingObjectCreate>().enabled = false;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (StaticVariableField_For_GazeTest.GameStart)
        {
            // 生成処理
            if (!createdGazeFollowingObj_bool)
            {
                createObject_obj = Instantiate(gazeFollowingObject_obj, createPos, Quaternion.identity);   // 生成
                createObject_obj.transform.parent = parentObject_obj.transform;
                // Created runs before the new target's Start, setting its direction, limit and
                // references.
                createObject_obj.GetComponent<GazeFollowObject_States>().Created(createRot_list[createObjectCount_int]);
                createObject_obj.transform.localPosition = createPos;
                createObjectCount_int++;
                createObject_obj.transform.SetSiblingIndex(16); // 指定したゲームオブジェクトの兄弟の生成順序インデックスを変更
                // Blocks further spawns until the current target has been destroyed.
                createdGazeFollowingObj_bool = true;
            }
            // 現存しているオブジェクトなし
            if (createObject_obj == null)
            {
                // 生成し終わった
                if (createObjectCount_int == StaticVariableField_For_GazeTest.TOTALOBJECTNUM_FOLLOWING)
                {
                    // Clearing GameStart ends spawning for the round.
                    StaticVariableField_For_GazeTest.GameStart = false;
                }
                else
                {
                    createdGazeFollowingObj_bool = false;
                }
            }
        }
    }
}
