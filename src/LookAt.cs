/*
 * Each frame turns the object to face the camera from BaseApplication, then restores every Euler
 * axis whose freeze flag is set.
 */
using UnityEngine;

public class LookAt : MonoBehaviour
{
    public bool freezeXRotation;
    public bool freezeYRotation;
    public bool freezeZRotation;

    CameraManager cam;

    private void Start() {
        cam = BaseApplication.GetInstance().CameraMgr;
    }

    void Update()
    {
        // Read before LookAt, because LookAt overwrites the rotation and the frozen axes would
        // have no old value to restore.
        Vector3 previousAngles = transform.eulerAngles;
        transform.LookAt(cam.transform);

        Vector3 eulerAngles = transform.eulerAngles;
        if (freezeXRotation)
        {
            eulerAngles.x = previousAngles.x;
        }
        if (freezeYRotation)
        {
            eulerAngles.y = previousAngles.y;
        }
        if (freezeZRotation)
        {
            eulerAngles.z = previousAngles.z;
        }
        transform.eulerAngles = eulerAngles;
    }
}
