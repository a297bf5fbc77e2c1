// Stands in for Unity's Camera (orthographic), Ray and Screen (a fixed 1280x720 screen).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in GameObject.All)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.isActiveAndEnabled)
                    {
                        if (go.CompareTag("MainCamera"))
                        {
                            return c;
                        }
                        // Falls back to the first enabled camera even without the tag, whereas
                        // Unity returns null when no enabled camera is tagged MainCamera.
                        first = first ?? c;
                    }
                }
                return first;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            // The camera's rotation is ignored here, unlike in Unity, which applies the camera's
            // full transform.
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - 0.5f) * 2f * orthographicSize * aspect, c.y + (p.y - 0.5f) * 2f * orthographicSize, c.z + p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            p.z = 0;
            return new Ray(ScreenToWorldPoint(p), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct Resolution
    {
        public int width, height, refreshRate;

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed here, whereas Unity reports the real screen.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout = SleepTimeout.SystemSetting;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
    }
}
