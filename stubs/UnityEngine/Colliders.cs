// Stands in for Unity's 2D colliders (Collider2D, BoxCollider2D, EdgeCollider2D) as axis-aligned boxes in world space.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        // The box in local units.
        internal virtual Rect LocalBox()
        {
            return new Rect(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// Uses only position and lossy scale, so rotation is ignored, unlike in Unity, which turns
        /// the shape with its transform.
        /// </summary>
        internal Rect Box()
        {
            Rect r = LocalBox();
            Vector3 p = transform.position;
            Vector3 s = transform.lossyScale;
            float x1 = p.x + r.xMin * s.x, x2 = p.x + r.xMax * s.x;
            float y1 = p.y + r.yMin * s.y, y2 = p.y + r.yMax * s.y;
            return new Rect(Mathf.Min(x1, x2), Mathf.Min(y1, y2), Mathf.Abs(x2 - x1), Mathf.Abs(y2 - y1));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Rect LocalBox()
        {
            return new Rect(-size.x / 2, -size.y / 2, size.x, size.y);
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override Rect LocalBox()
        {
            float x1 = float.MaxValue, y1 = float.MaxValue, x2 = float.MinValue, y2 = float.MinValue;
            foreach (Vector2 p in points)
            {
                x1 = Mathf.Min(x1, p.x);
                y1 = Mathf.Min(y1, p.y);
                x2 = Mathf.Max(x2, p.x);
                y2 = Mathf.Max(y2, p.y);
            }
            return new Rect(x1, y1, x2 - x1, y2 - y1);
        }
    }
}
