// A plain stand-in for the Unity engine's 2D physics: bodies that gravity and velocity move, box
// colliders, contact and mouse messages, raycasts and circle overlaps. No forces push bodies apart.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector2 position)
        {
            // The transform moves at once; Unity's MovePosition instead moves the body during the
            // next physics step.
            this.position = position;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;

        internal virtual Vector2 halfSize
        {
            get { return Vector2.zero; }
        }

        internal Vector2 min
        {
            get { return (Vector2)transform.position - halfSize; }
        }

        internal Vector2 max
        {
            get { return (Vector2)transform.position + halfSize; }
        }
    }

    /// <summary>
    /// Covers size × the object's scale, centred on its position.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 halfSize
        {
            get { return new Vector2(size.x * transform.localScale.x / 2f, size.y * transform.localScale.y / 2f); }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        public int value;
        static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "Water", 4 }, { "UI", 5 }, { "Cat", 8 } };

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        /// <summary>
        /// Unity's built-in layers, and the project's own from 8 up; -1 for any other name.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            // TransparentFX and Ignore Raycast, Unity's built-in layers 1 and 2, are missing here,
            // so this stub gives -1 for them, where Unity gives their numbers.
            return layers.ContainsKey(layerName) ? layers[layerName] : -1;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static Collider2D underMouse;

        /// <summary>
        /// One fixed step: gravity and velocity move the bodies, then each pair that overlaps now and
        /// did not before, one of them with a body, gets OnTriggerEnter2D or OnCollisionEnter2D.
        /// </summary>
        internal static void Simulate()
        {
            foreach (Rigidbody2D body in Frame.Active<Rigidbody2D>())
            {
                body.velocity = body.velocity + gravity * body.gravityScale * Time.fixedDeltaTime;
                body.position = body.position + body.velocity * Time.fixedDeltaTime;
            }
            List<Collider2D> colliders = Frame.Active<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    bool overlap = a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
                    if (overlap && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null))
                    {
                        now.Add((a, b));
                        // Only enter messages are sent: a pair that stays or parts gets nothing,
                        // where Unity also sends OnCollisionStay2D, OnCollisionExit2D,
                        // OnTriggerStay2D and OnTriggerExit2D.
                        if (touching.Contains((a, b)))
                        {
                            continue;
                        }
                        if (a.isTrigger || b.isTrigger)
                        {
                            Frame.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                            Frame.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                        }
                        else
                        {
                            Frame.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
                            Frame.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
                        }
                    }
                }
            }
            touching = now;
        }

        /// <summary>
        /// The topmost (last made) collider under the mouse gets OnMouseOver, and OnMouseDown in the
        /// frame Mouse0 goes down; the one the mouse left gets OnMouseExit.
        /// </summary>
        internal static void MouseMessages()
        {
            Collider2D over = null;
            foreach (Collider2D collider in Frame.Active<Collider2D>())
            {
                // Input.mousePosition is tested against the boxes as a world point, while Unity
                // gives it in screen pixels and picks through a camera ray; OnMouseEnter,
                // OnMouseUp and OnMouseDrag, which Unity sends, never come here.
                if (OverlapCircle(collider, Input.mousePosition, 0f))
                {
                    over = collider;
                }
            }
            if (underMouse != null && underMouse != over)
            {
                Frame.SendAll(underMouse.gameObject, "OnMouseExit");
            }
            underMouse = over;
            if (over != null)
            {
                Frame.SendAll(over.gameObject, "OnMouseOver");
            }
            if (over != null && Input.GetKeyDown(KeyCode.Mouse0))
            {
                Frame.SendAll(over.gameObject, "OnMouseDown");
            }
        }

        static List<Collider2D> OnLayers(int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D collider in Frame.Active<Collider2D>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) != 0)
                {
                    found.Add(collider);
                }
            }
            return found;
        }

        static bool OverlapCircle(Collider2D collider, Vector2 point, float radius)
        {
            float dx = point.x - Mathf.Clamp(point.x, collider.min.x, collider.max.x);
            float dy = point.y - Mathf.Clamp(point.y, collider.min.y, collider.max.y);
            return dx * dx + dy * dy <= radius * radius;
        }

        /// <summary>
        /// Every collider on the mask's layers that the circle touches.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D collider in OnLayers(layerMask))
            {
                if (OverlapCircle(collider, point, radius))
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The nearest collider on the mask's layers that the segment meets; one the ray starts
        /// inside counts.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            direction = direction.normalized;
            foreach (Collider2D collider in OnLayers(layerMask))
            {
                float enter = 0f;
                float exit = distance;
                if (Slab(origin.x, direction.x, collider.min.x, collider.max.x, ref enter, ref exit)
                    && Slab(origin.y, direction.y, collider.min.y, collider.max.y, ref enter, ref exit)
                    && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / direction;
            float t2 = (max - origin) / direction;
            enter = System.Math.Max(enter, System.Math.Min(t1, t2));
            exit = System.Math.Min(exit, System.Math.Max(t1, t2));
            return enter <= exit;
        }
    }
}
