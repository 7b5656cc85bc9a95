// Stand-in for Unity's 2D physics: circle colliders that overlap, and OnTriggerEnter2D when a pair starts to.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        // As in Unity, the answer comes from the last physics step, not from where the objects are now.
        public bool IsTouching(Collider2D collider) => Physics2D.Touching(this, collider);

        internal virtual float WorldRadius => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    internal static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static bool Touching(Collider2D a, Collider2D b) => touching.Contains((a, b)) || touching.Contains((b, a));

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return new Vector2(d.x, d.y).magnitude <= a.WorldRadius + b.WorldRadius;
        }

        // Once a frame: a pair of enabled colliders on active objects that starts to overlap sends
        // OnTriggerEnter2D(other) to both objects' scripts.
        internal static void Step()
        {
            var colliders = Engine.Live<Collider2D>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (Overlap(colliders[i], colliders[j])) now.Add((colliders[i], colliders[j]));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (a.destroyed || b.destroyed) continue;
                foreach (var s in a.gameObject.GetComponents<MonoBehaviour>()) Messages.Send(s, "OnTriggerEnter2D", b);
                foreach (var s in b.gameObject.GetComponents<MonoBehaviour>()) Messages.Send(s, "OnTriggerEnter2D", a);
            }
            touching = now;
        }

        internal static void Reset() => touching.Clear();
    }
}
