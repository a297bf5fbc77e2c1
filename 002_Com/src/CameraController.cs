/*
 * Each frame, moves the shared camera target forward, then sets the camera's y to the target's
 * smoothed y plus half the camera window's world height, keeping x and z.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class CameraController : MonoBehaviour
{
    public PlayerController Player;

    public CameraTarget CameraTarget;

    ProCamera2D camera2D;
    ProCamera2DCameraWindow cameraWindow;
    private float lastY;
    private float ySpeed;
    private float camWindowHeight;


    void Start()
    {
        Player.CamController = this;
        cameraWindow = GetComponent<ProCamera2DCameraWindow>();
        // Measured once at Start, so later resizing of the window is not picked up.
        camWindowHeight = cameraWindow.GetWorldRect.height / 2;
    }


    void Update()
    {
        CameraTarget.UpdateTarget();

        Vector3 targetPos = transform.position;
        targetPos.y = CameraTarget.Target.y + camWindowHeight;
        transform.position = targetPos;
    }




}
