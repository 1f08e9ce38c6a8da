using UnityEngine;

public class CameraMove : MonoBehaviour
{
    [Header("Set in Inspector")]
    public Vector3[] cameraPoints;
    public string[] areaNames;

    [Header("Set Dynamically")]
    public bool interpolate = false;
    public int index = 0;
    public float interpolant = 1f;

    void LateUpdate()
    {
        //dont interpolate if not the time
        if (interpolate == false)
        {
            return;
        }

        //lerp the cameras position towards the next area
        transform.position = Vector3.Lerp(transform.position, cameraPoints[index], interpolant);

        //reset interpolate bool after finishing lerp
        if (transform.position == cameraPoints[index])
        {
            interpolate = false;
        }
    }
}
