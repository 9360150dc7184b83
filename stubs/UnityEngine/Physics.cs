// Stand-in for Unity's 2D physics (boxes only); written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using Pair = (UnityEngine.Collider2D, UnityEngine.Collider2D);

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    /// <summary>
    /// Empty here: Unity's material carries friction and bounciness, and neither affects this
    /// simulation.
    /// </summary>
    public class PhysicsMaterial2D
    {
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force)
        {
            velocity.x += force.x / mass * Time.fixedDeltaTime;
            velocity.y += force.y / mass * Time.fixedDeltaTime;
        }

        /// <summary>
        /// Does nothing, since bodies never rotate here; Unity adds angular velocity.
        /// </summary>
        public void AddTorque(float torque)
        {
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        // Disabled or deactivated: its contacts and trigger pairs end silently.
        internal override void Hook(int kind)
        {
            if (kind == 2)
                Physics2D.Forget(this);
        }

        // Local box (centre, half size) before offset and scale.
        internal virtual Physics2D.Box Shape() => default;

        internal Physics2D.Box World()
        {
            var p = transform.position;
            var s = transform.lossyScale;
            // A circle collides as a square whose half side is the radius times the larger scale,
            // not as the true circle Unity uses.
            float sx = Math.Abs(s.x), sy = Math.Abs(s.y), r = this is CircleCollider2D ? Math.Max(sx, sy) : 0;
            var b = Shape();
            return new Physics2D.Box { x = p.x + (offset.x + b.x) * sx, y = p.y + (offset.y + b.y) * sy, w = b.w * (r > 0 ? r : sx), h = b.h * (r > 0 ? r : sy) };
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Physics2D.Box Shape() => new Physics2D.Box { w = size.x / 2, h = size.y / 2 };
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Physics2D.Box Shape() => new Physics2D.Box { w = radius, h = radius };
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        /// <summary>
        /// The polygon collides as the bounding box of its points, not by its exact outline as in
        /// Unity.
        /// </summary>
        internal override Physics2D.Box Shape()
        {
            if (points.Length == 0)
                return default;
            float x0 = points.Min(q => q.x), y0 = points.Min(q => q.y), x1 = points.Max(q => q.x), y1 = points.Max(q => q.y);
            return new Physics2D.Box { x = (x0 + x1) / 2, y = (y0 + y1) / 2, w = (x1 - x0) / 2, h = (y1 - y0) / 2 };
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => Physics2D.BodyOf(collider);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names are fixed in this table; Unity reads them from the project's tag and layer
        /// settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Ground", "Player", "Monster", "Item" };

        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        public static int NameToLayer(string name) => name == null ? -1 : Array.IndexOf(names, name);

        public static int GetMask(params string[] layers)
        {
            int m = 0;
            foreach (var n in layers)
                m |= NameToLayer(n) < 0 ? 0 : 1 << NameToLayer(n);
            return m;
        }
    }

    public static class Physics2D
    {
        internal struct Box
        {
            public float x, y, w, h;
        }

        sealed class PairEq : IEqualityComparer<Pair>
        {
            public bool Equals(Pair a, Pair b) =>
                ReferenceEquals(a.Item1, b.Item1) && ReferenceEquals(a.Item2, b.Item2)
                || ReferenceEquals(a.Item1, b.Item2) && ReferenceEquals(a.Item2, b.Item1);

            public int GetHashCode(Pair p) => p.Item1.GetHashCode() ^ p.Item2.GetHashCode();
        }

        const float Touch = 0.01f;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<Pair> contacts = Pairs(), triggers = Pairs();

        static HashSet<Pair> Pairs() => new HashSet<Pair>(new PairEq());

        internal static Rigidbody2D BodyOf(Component c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() is Rigidbody2D b)
                    return b;
            return null;
        }

        static Box[] bx;

        static void Overlap(int i, int j, out float ox, out float oy)
        {
            ox = bx[i].w + bx[j].w - Math.Abs(bx[i].x - bx[j].x);
            oy = bx[i].h + bx[j].h - Math.Abs(bx[i].y - bx[j].y);
        }

        internal static void Forget(Collider2D c)
        {
            contacts.RemoveWhere(p => ReferenceEquals(p.Item1, c) || ReferenceEquals(p.Item2, c));
            triggers.RemoveWhere(p => ReferenceEquals(p.Item1, c) || ReferenceEquals(p.Item2, c));
        }

        static bool Live(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        static void Shift(Rigidbody2D b, List<int> mine, float dx, float dy)
        {
            var p = b.transform.position;
            b.transform.position = new Vector3(p.x + dx, p.y + dy, p.z);
            foreach (int i in mine)
            {
                bx[i].x += dx;
                bx[i].y += dy;
            }
        }

        /// <summary>
        /// No rotation, friction or bounce is simulated here, unlike Unity.
        /// </summary>
        public static void Simulate(float dt)
        {
            var cs = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            int n = cs.Length;
            var tr = cs.Select(c => c.isTrigger).ToArray();
            var rb = cs.Select(BodyOf).ToArray();
            var own = new Dictionary<Rigidbody2D, List<int>>(ReferenceEqualityComparer.Instance);
            var bodies = Object.FindObjectsOfType<Rigidbody2D>();
            foreach (var b in bodies)
            {
                own[b] = new List<int>();
                float g = b.isKinematic ? 0 : b.gravityScale * dt;
                int f = (int)b.constraints;
                b.velocity = new Vector2((f & 1) == 0 ? b.velocity.x + gravity.x * g : 0, (f & 2) == 0 ? b.velocity.y + gravity.y * g : 0);
                if (b.isKinematic)
                    Shift(b, own[b], b.velocity.x * dt, b.velocity.y * dt);
            }
            bx = cs.Select(c => c.World()).ToArray();
            // Only colliders without a body, or on a kinematic body, stop movement, so two dynamic
            // bodies pass through each other, unlike in Unity.
            var solid = Enumerable.Range(0, n).Where(i => !tr[i] && (rb[i] is null || rb[i].isKinematic)).ToList();
            for (int i = 0; i < n; i++)
                if (rb[i] is object && own.TryGetValue(rb[i], out var l))
                    l.Add(i);
            var touching = Pairs();
            foreach (var b in bodies)
            {
                if (b.isKinematic)
                    continue;
                var mine = own[b];
                var near = new List<(int, int)>();
                float reach = (Math.Abs(b.velocity.x) + Math.Abs(b.velocity.y)) * dt + 1;
                foreach (int i in mine)
                    foreach (int j in solid)
                    {
                        Overlap(i, j, out float ox, out float oy);
                        if (!tr[i] && ox > -reach && oy > -reach)
                            near.Add((i, j));
                    }
                // Moves along x then y in short steps (nothing tunnels through the ground); an overlap made by
                // this axis' move goes back along it, any other by least overlap.
                int steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(b.velocity.x), Math.Abs(b.velocity.y)) * dt / 0.2f));
                for (int k = 0; k < 2 * steps; k++)
                {
                    int axis = k % 2;
                    float m = (axis == 0 ? b.velocity.x : b.velocity.y) * dt / steps;
                    Shift(b, mine, axis == 0 ? m : 0, axis == 0 ? 0 : m);
                    foreach (var (i, j) in near)
                    {
                        Overlap(i, j, out float ox, out float oy);
                        if (ox <= 0 || oy <= 0)
                            continue;
                        float px = 0, py = 0;
                        if (axis == 0)
                        {
                            if (m == 0 || oy <= 0.001f || ox > Math.Abs(m) + Touch)
                                continue;
                            px = m > 0 ? -ox : ox;
                        }
                        else if (m != 0 && oy <= Math.Abs(m) + Touch)
                            py = m > 0 ? -oy : oy;
                        else if (ox < oy)
                            px = bx[i].x < bx[j].x ? -ox : ox;
                        else
                            py = bx[i].y < bx[j].y ? -oy : oy;
                        Shift(b, mine, px, py);
                        if (px * b.velocity.x < 0)
                            b.velocity.x = 0;
                        if (py * b.velocity.y < 0)
                            b.velocity.y = 0;
                    }
                }
                foreach (var (i, j) in near)
                {
                    Overlap(i, j, out float ox, out float oy);
                    if (ox > -Touch && oy > -Touch && (ox > 0 || oy > 0))
                        touching.Add((cs[i], cs[j]));
                }
            }
            var inside = Pairs();
            for (int i = 0; i < n; i++)
                for (int j = 0; rb[i] is object && j < n; j++)
                    if (Math.Abs(bx[i].x - bx[j].x) < bx[i].w + bx[j].w && Math.Abs(bx[i].y - bx[j].y) < bx[i].h + bx[j].h
                        && (tr[i] || tr[j]) && j != i && !ReferenceEquals(rb[i], rb[j]) && (rb[j] is null || j > i))
                        inside.Add((cs[i], cs[j]));
            (touching, contacts) = (contacts, touching);
            (inside, triggers) = (triggers, inside);
            Changes("OnCollision", touching, contacts, true);
            Changes("OnTrigger", inside, triggers, false);
        }

        static void Changes(string kind, HashSet<Pair> old, HashSet<Pair> now, bool col)
        {
            var ended = old.Where(p => !now.Contains(p) && Live(p.Item1) && Live(p.Item2)).ToList();
            foreach (var p in now.Where(p => !old.Contains(p)).ToList())
                Send(kind + "Enter2D", p, true, col);
            foreach (var p in ended)
                Send(kind + "Exit2D", p, false, col);
        }

        // To each one's object and body's object with the other; an Enter while both are live.
        static void Send(string method, Pair p, bool enter, bool col)
        {
            foreach (var (a, b) in new[] { p, (p.Item2, p.Item1) })
                if (a != null)
                {
                    var g = a.gameObject;
                    var body = BodyOf(a);
                    foreach (var to in new[] { g, body == null || body.gameObject == g ? null : body.gameObject })
                        if (to != null && a != null && b != null && (!enter || Live(a) && Live(b)))
                            to.SendMessage(method, col ? new Collision2D { collider = b } : b);
                }
        }

        // Overlap test at origin (the callers pass a zero direction).
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            // Direction and distance are ignored, whereas Unity sweeps the circle along the
            // direction up to that distance.
            return new RaycastHit2D
            {
                collider = Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c =>
                {
                    var b = c.World();
                    float dx = Math.Max(Math.Abs(origin.x - b.x) - b.w, 0), dy = Math.Max(Math.Abs(origin.y - b.y) - b.h, 0);
                    return c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && dx * dx + dy * dy < radius * radius;
                })
            };
        }
    }
}
