using UnityEngine;

public class TurnTargetMarker : MonoBehaviour 
{
    private float addAngle;
    private Vector3 thisRot;
    private Transform thisTransform;

	// Use this for initialization
	void Start () 
    {
        // Degrees per frame, so the spin speed follows the frame rate: at 60 fps it is 60°/s.
        addAngle = 1.0f;
        thisTransform = GetComponent<Transform>();
        thisRot = thisTransform.localEulerAngles;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The angle is kept in a field and added to it, rather than read back from the transform,
        // where Unity may normalise the Euler angles.
        thisRot.z += addAngle;

        thisTransform.localEulerAngles = thisRot;
	}
}
