// Stands in for the ProCamera2D camera asset: the ProCamera2D component and the camera window's
// rectangle in world units (a fraction of the orthographic camera's view, centred on it).
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class ProCamera2D : MonoBehaviour
    {
    }

    public class ProCamera2DCameraWindow : MonoBehaviour
    {
        public Rect CameraWindowRect = new Rect(0f, 0f, .3f, .3f);

        public Rect GetWorldRect
        {
            get
            {
                Camera cam = GetComponent<Camera>();
                float height = cam.orthographicSize * 2f;
                float width = height * cam.aspect;
                Vector3 p = transform.position;
                return new Rect(p.x + (CameraWindowRect.x - CameraWindowRect.width / 2f) * width,
                    p.y + (CameraWindowRect.y - CameraWindowRect.height / 2f) * height,
                    CameraWindowRect.width * width, CameraWindowRect.height * height);
            }
        }
    }
}
