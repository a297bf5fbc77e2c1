// Stands in for UnityEngine.ScriptableObject (the base of the game's data assets), SystemInfo,
// and the editor-only Gizmos, which draw nothing here.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Android stand-in"; }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
