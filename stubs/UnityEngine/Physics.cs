// Stand-in for Unity's physics, triggers only: each frame, enabled colliders on active objects that
// begin to overlap (boxes in world space, with position, rotation and scale) send OnTriggerEnter(other)
// to the behaviours of both objects. Rigidbodies hold their state; nothing falls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool isTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    internal static class Physics
    {
        private struct Box
        {
            public Vector3 center;
            public Vector3[] axes;
            public float[] extents;
        }

        /// <summary>
        /// Trigger messages go out whether or not either collider has isTrigger set, and no
        /// Rigidbody is needed, unlike Unity, which sends them only when at least one collider is a
        /// trigger and a Rigidbody is involved; OnTriggerStay and OnTriggerExit are never sent
        /// here.
        /// </summary>
        internal static void Triggers(List<Collider> colliders, HashSet<(Collider, Collider)> touching)
        {
            colliders.RemoveAll(c => c.destroyed);
            List<Collider> live = new List<Collider>();
            List<Box> boxes = new List<Box>();
            foreach (Collider c in colliders)
            {
                if (c.enabled && c is BoxCollider box && c.gameObject.activeInHierarchy)
                {
                    live.Add(c);
                    boxes.Add(ToWorld(box));
                }
            }
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (live[i].gameObject == live[j].gameObject || !Overlap(boxes[i], boxes[j]))
                        continue;
                    (Collider, Collider) pair = (live[i], live[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair))
                        entered.Add(pair);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider a, Collider b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        private static void Enter(Collider self, Collider other)
        {
            if (self.destroyed)
                return;
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken)
                    Host.Send(mb, "OnTriggerEnter", other);
            }
        }

        private static Box ToWorld(BoxCollider c)
        {
            Transform t = c.transform;
            Quaternion r = t.rotation;
            Vector3 scale = t.lossyScale;
            return new Box
            {
                center = t.TransformPoint(c.center),
                axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
                extents = new[] { Mathf.Abs(c.size.x * scale.x) / 2f, Mathf.Abs(c.size.y * scale.y) / 2f, Mathf.Abs(c.size.z * scale.z) / 2f }
            };
        }

        /// <summary>Separating axis test of two oriented boxes.</summary>
        private static bool Overlap(Box a, Box b)
        {
            Vector3 d = b.center - a.center;
            List<Vector3> axes = new List<Vector3>(a.axes);
            axes.AddRange(b.axes);
            foreach (Vector3 u in a.axes)
            {
                foreach (Vector3 v in b.axes)
                {
                    Vector3 cross = Vector3.Cross(u, v);
                    if (cross.sqrMagnitude > 1e-6f)
                        axes.Add(cross.normalized);
                }
            }
            foreach (Vector3 axis in axes)
            {
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += a.extents[i] * Mathf.Abs(Vector3.Dot(a.axes[i], axis));
                    rb += b.extents[i] * Mathf.Abs(Vector3.Dot(b.axes[i], axis));
                }
                if (Mathf.Abs(Vector3.Dot(d, axis)) > ra + rb)
                    return false;
            }
            return true;
        }
    }
}
