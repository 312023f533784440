// Stand-in for the game engine's physics (UnityEngine): root bodies move by their velocity; boxes that start to overlap bounce and get contact messages, and a body that moves on into a solid box it overlaps is pushed out again.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject g in Engine.Objects)
                if (g.activeInHierarchy)
                    foreach (Collider c in g.GetComponents<Collider>())
                        if (c.enabled)
                            list.Add(c);
            return list;
        }

        static bool Live(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }
        /// <summary>
        /// Only root bodies move here; Unity also simulates non-kinematic bodies nested under other
        /// objects.
        /// </summary>
        static bool Moves(Rigidbody r) { return r && !r.isKinematic && r.transform.parent == null; }

        static float[] A(Vector3 v) { return new[] { v.x, v.y, v.z }; }

        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody r = t.GetComponent<Rigidbody>();
                if (r)
                    return r;
            }
            return null;
        }

        internal static void Simulate(float dt)
        {
            // Gravity and drag never act here; a Unity Rigidbody falls under gravity by default.
            foreach (GameObject g in Engine.Objects)
                if (g.activeInHierarchy)
                    foreach (Rigidbody r in g.GetComponents<Rigidbody>())
                        if (Moves(r))
                            r.transform.position += r.velocity * dt;
            List<Collider> cs = Colliders();
            Rigidbody[] bodies = cs.ConvertAll(Body).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    // Overlap uses axis-aligned bounds, not the colliders' real shapes as in
                    // Unity.
                    if (ReferenceEquals(ra, rb) || !Live(cs[i]) || !Live(cs[j]) || !cs[i].bounds.Intersects(cs[j].bounds))
                        continue;
                    now.Add((cs[i], cs[j]));
                    bool first = !touching.Contains((cs[i], cs[j]));
                    if (first || !(cs[i].isTrigger || cs[j].isTrigger))
                        Contact(cs[i], ra, cs[j], rb, first);
                }
            touching = now;
        }

        // The first touch bounces and sends the messages; a body that still overlaps a solid box is only pushed out again.
        static void Contact(Collider a, Rigidbody ra, Collider b, Rigidbody rb, bool first)
        {
            // Trigger contacts need no Rigidbody here and give only OnTriggerEnter; Unity needs a
            // Rigidbody on one side and also sends stay and exit messages.
            if (a.isTrigger || b.isTrigger)
            {
                Tell(a, ra, "OnTriggerEnter", b);
                Tell(b, rb, "OnTriggerEnter", a);
                return;
            }
            if (!Moves(ra) && !Moves(rb))
                return;
            Bounds ba = a.bounds, bb = b.bounds;
            Vector3 l = ba.min, h = ba.max, m = bb.min, n = bb.max;
            Vector3 point = new Vector3(Math.Max(l.x, m.x) + Math.Min(h.x, n.x), Math.Max(l.y, m.y) + Math.Min(h.y, n.y), Math.Max(l.z, m.z) + Math.Min(h.z, n.z)) * 0.5f;
            if (Moves(ra))
                Bounce(ra, ba, bb, first);
            if (Moves(rb))
                Bounce(rb, bb, ba, first);
            if (!first)
                return;
            Tell(a, ra, "OnCollisionEnter", new Collision(b, rb, point));
            Tell(b, rb, "OnCollisionEnter", new Collision(a, ra, point));
        }

        static void Tell(Collider c, Rigidbody r, string message, object arg)
        {
            c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            if (r && r.gameObject != c.gameObject)
                r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        // Reflects the body's velocity on the axis of least penetration and pushes it out along it;
        // after the first touch, only while the body moves into the other box.
        static void Bounce(Rigidbody r, Bounds mine, Bounds other, bool first)
        {
            float[] v = A(r.velocity), p = { 0, 0, 0 }, myMin = A(mine.min), myMax = A(mine.max), oMin = A(other.min), oMax = A(other.max);
            int axis = 0;
            float best = float.MaxValue, dir = 1;
            for (int k = 0; k < 3; k++)
            {
                float down = myMax[k] - oMin[k], up = oMax[k] - myMin[k];
                if (Math.Min(down, up) < best)
                {
                    best = Math.Min(down, up);
                    axis = k;
                    dir = down < up ? -1 : 1;
                }
            }
            if (!first && v[axis] * dir >= 0)
                return;
            v[axis] = dir * Math.Abs(v[axis]);
            p[axis] = dir * best;
            r.velocity = new Vector3(v[0], v[1], v[2]);
            r.transform.position += new Vector3(p[0], p[1], p[2]);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                float[] o = A(ray.origin), d = A(ray.direction), min = A(b.min), max = A(b.max);
                // With near starting at 0, a box around the ray's origin is hit at distance 0;
                // Unity's raycast skips colliders that contain its origin.
                float near = 0, far = distance;
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    if (d[k] == 0)
                    {
                        if (o[k] < min[k] || o[k] > max[k])
                            far = -1;
                        continue;
                    }
                    float t1 = (min[k] - o[k]) / d[k], t2 = (max[k] - o[k]) / d[k];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (!hit || near < hitInfo.distance))
                {
                    hit = true;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near };
                }
            }
            return hit;
        }
    }
}
