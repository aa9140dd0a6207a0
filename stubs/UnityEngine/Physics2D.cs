// Stand-in for Unity's 2D physics (UnityEngine): Rigidbody2D, the colliders, Collision2D, ContactPoint2D and
// Physics2D. They keep the values set and simulate nothing: queries find nothing, there are no contacts, and
// the engine sends no collision message by itself (a test builds a Collision2D and sends it).
namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        [SerializeField] float gravityScaleField = 1f;
        [SerializeField] bool simulatedField = true;

        public Vector2 velocity { get; set; }

        public float gravityScale
        {
            get { return gravityScaleField; }
            set { gravityScaleField = value; }
        }

        public bool simulated
        {
            get { return simulatedField; }
            set { simulatedField = value; }
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool isTriggerField;

        public bool isTrigger
        {
            get { return isTriggerField; }
            set { isTriggerField = value; }
        }

        /// The colliders touching this one: none.
        public int GetContacts(Collider2D[] colliders) { return 0; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 sizeField = new Vector2(1f, 1f);

        public Vector2 size
        {
            get { return sizeField; }
            set { sizeField = value; }
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        [SerializeField] Vector2[] pointsField = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public Vector2[] points
        {
            get { return pointsField; }
            set { pointsField = value; }
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    /// What a collision message receives; a test sets the other object and the contact points.
    public class Collision2D
    {
        public GameObject gameObject { get; set; }

        public ContactPoint2D[] contacts { get; set; } = new ContactPoint2D[0];
    }

    public static class Physics2D
    {
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore)
        {
        }

        /// The collider overlapping the circle: none.
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { return null; }
    }
}
