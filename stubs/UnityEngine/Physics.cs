// Stands in for the Unity engine: plain 2D physics with bodies, boxes, contacts and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Component
    {
    }

    // A box centred on its object.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct Ray2D
    {
        public Vector2 origin;
        public Vector2 direction;

        public Ray2D(Vector2 origin, Vector2 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        static IEnumerable<BoxCollider2D> Boxes() =>
            Engine.objects.Select(o => o.GetComponent<BoxCollider2D>()).Where(box => box != null);

        static bool Overlap(BoxCollider2D box, Vector3 at, BoxCollider2D other) =>
            Math.Abs(at.x - other.transform.position.x) < (box.size.x + other.size.x) / 2
            && Math.Abs(at.y - other.transform.position.y) < (box.size.y + other.size.y) / 2;

        /// <summary>
        /// Moves each body by its velocity unless a box that it did not overlap is in the way, and tells
        /// both objects of each box that a body comes to touch.
        /// </summary>
        internal static void Step()
        {
            HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            foreach (GameObject obj in Engine.objects.ToList())
            {
                Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
                BoxCollider2D box = obj.GetComponent<BoxCollider2D>();
                if (body == null || box == null) continue;
                Vector3 from = obj.transform.position;
                Vector3 to = from + new Vector3(body.velocity.x * Time.fixedDeltaTime, body.velocity.y * Time.fixedDeltaTime, 0);
                List<BoxCollider2D> met = Boxes().Where(other => other != box && Overlap(box, to, other)).ToList();
                if (met.All(other => Overlap(box, from, other))) obj.transform.position = to;
                foreach (BoxCollider2D other in met)
                {
                    if (!touching.Add((box, other))) continue;
                    touching.Add((other, box));
                    if (contacts.Contains((box, other))) continue;
                    obj.Send("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                    other.gameObject.Send("OnCollisionEnter2D", new Collision2D { gameObject = obj });
                }
            }
            contacts = touching;
        }

        /// <summary>
        /// The nearest box that the ray meets within distance, leaving out boxes that hold its origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            float length = (float)Math.Sqrt(direction.sqrMagnitude);
            if (length == 0) return hit;
            foreach (BoxCollider2D box in Boxes())
            {
                Vector3 centre = box.transform.position;
                float halfX = box.size.x / 2, halfY = box.size.y / 2;
                if (Math.Abs(origin.x - centre.x) < halfX && Math.Abs(origin.y - centre.y) < halfY) continue;
                float near = 0, far = distance;
                if (Slab(origin.x - centre.x, direction.x / length, halfX, ref near, ref far)
                    && Slab(origin.y - centre.y, direction.y / length, halfY, ref near, ref far))
                {
                    hit.collider = box;
                    distance = near;
                }
            }
            return hit;
        }

        // Narrows [near, far] to the part of the ray whose offset on one axis is within half of the box.
        static bool Slab(float offset, float step, float half, ref float near, ref float far)
        {
            if (step == 0) return Math.Abs(offset) <= half;
            float a = (-half - offset) / step, b = (half - offset) / step;
            near = Math.Max(near, Math.Min(a, b));
            far = Math.Min(far, Math.Max(a, b));
            return near <= far;
        }
    }
}
