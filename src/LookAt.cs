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
        // Read before LookAt so the frozen axes keep last frame's angle.
        Vector3 r = transform.eulerAngles;
        transform.LookAt(cam.transform);

        Vector3 eulerAngles = transform.eulerAngles;
        if (freezeXRotation)
        {
            eulerAngles.x = r.x;
        }
        if (freezeYRotation)
        {
            eulerAngles.y = r.y;
        }
        if (freezeZRotation)
        {
            eulerAngles.z = r.z;
        }
        transform.eulerAngles = eulerAngles;
    }
}
