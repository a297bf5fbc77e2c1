// Stands in for Unity's Rigidbody2D: velocity and gravity, moved by Physics2D.Simulate.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
    }
}
