// Part of the JigLibX stand-in (stubs/JigLibX): the simulation world, as JigLibX.Physics.PhysicsSystem.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Collision;
using JigLibX.Geometry;
using JigLibX.Math;

namespace JigLibX.Physics
{
    /// <summary>
    /// The bodies, controllers and constraints of one world, and the collision system of their
    /// skins. Integrate(dt) runs controllers, applies gravity and forces, finds contacts (calling
    /// the skins' callbacks), resolves them with impulses (bounce from elasticity, friction from
    /// roughness) and moves the bodies. A new PhysicsSystem becomes the current one.
    /// </summary>
    public class PhysicsSystem
    {
        /// <summary>The solver kinds; the stand-in runs the same impulse solver for all.</summary>
        public enum Solver { Normal }

        private static PhysicsSystem currentPhysicsSystem;

        private readonly List<Body> bodies = new List<Body>();
        private readonly List<Controller> controllers = new List<Controller>();
        /// <summary>
        /// Constraints are only stored here, and RemoveConstraint takes them out again; Integrate
        /// never reads this list. JigLibX's own PhysicsSystem applies its enabled constraints
        /// during each step.
        /// </summary>
        private readonly List<Constraint> constraints = new List<Constraint>();
        private CollisionSystem collisionSystem = new CollisionSystemBrute();

        // Contact tolerances, in world units.
        private const float Margin = 0.02f;
        private const float Slop = 0.005f;
        private const float Relaxation = 0.4f;
        private const int MaxSubSteps = 10;
        // Freezing: a body slower than these for FreezeTime seconds goes inactive.
        private const float FreezeSpeed = 0.1f;
        private const float FreezeAngularSpeed = 0.1f;
        private const float FreezeTime = 0.5f;
        // A frozen body pressed deeper than this by a moving one wakes up.
        private const float WakeDepth = 0.05f;

        public PhysicsSystem()
        {
            currentPhysicsSystem = this;
            Gravity = new Vector3(0, -9.81f, 0);
            SolverType = Solver.Normal;
            NumCollisionIterations = 4;
            NumContactIterations = 12;
            NumPenetrationRelaxtionTimesteps = 3;
        }

        public static PhysicsSystem CurrentPhysicsSystem
        {
            get { return currentPhysicsSystem; }
            set { currentPhysicsSystem = value; }
        }

        public Vector3 Gravity { get; set; }

        public CollisionSystem CollisionSystem
        {
            get { return collisionSystem; }
            set { collisionSystem = value; }
        }

        /// <summary>Lets resting bodies (with AllowFreezing) go inactive until something touches them.</summary>
        public bool EnableFreezing { get; set; }

        // Settings kept as given (the contact solver runs at least 10 and at most 30 passes,
        // NumContactIterations when it lies between).
        public Solver SolverType { get; set; }
        public int NumCollisionIterations { get; set; }
        public int NumContactIterations { get; set; }
        public int NumPenetrationRelaxtionTimesteps { get; set; }

        public List<Controller> Controllers
        {
            get { return controllers; }
        }

        public List<Constraint> Constraints
        {
            get { return constraints; }
        }

        internal void AddBody(Body body)
        {
            if (body.System == this)
                return;
            if (body.System != null)
                body.System.RemoveBody(body);
            bodies.Add(body);
            body.System = this;
            if (body.CollisionSkin != null && collisionSystem != null)
                collisionSystem.AddCollisionSkin(body.CollisionSkin);
        }

        internal bool RemoveBody(Body body)
        {
            if (!bodies.Remove(body))
                return false;
            body.System = null;
            if (body.CollisionSkin != null && body.CollisionSkin.CollisionSystem != null)
                body.CollisionSkin.CollisionSystem.RemoveCollisionSkin(body.CollisionSkin);
            return true;
        }

        internal void AddController(Controller controller)
        {
            if (!controllers.Contains(controller))
                controllers.Add(controller);
        }

        internal bool RemoveController(Controller controller)
        {
            return controllers.Remove(controller);
        }

        public bool RemoveConstraint(Constraint constraint)
        {
            return constraints.Remove(constraint);
        }

        /// <summary>Advances the world by dt seconds.</summary>
        public void Integrate(float dt)
        {
            if (dt <= 0)
                return;

            foreach (Controller c in controllers.ToArray())
                c.UpdateController(dt);

            // Fast bodies are moved in several short steps so they cannot jump through things.
            int steps = 1;
            float gravity = Gravity.Length();
            foreach (Body b in bodies)
            {
                if (!b.IsMoving)
                    continue;
                float speed = b.Velocity.Length() + (b.ApplyGravity ? gravity : 0) * dt + b.Force.Length() * b.InverseMass * dt;
                float size = System.Math.Max(SmallestSize(b.CollisionSkin), 0.05f);
                int n = (int)System.Math.Ceiling(speed * dt / (0.5f * size));
                if (n > steps)
                    steps = System.Math.Min(n, MaxSubSteps);
            }

            Dictionary<System.Tuple<CollisionSkin, CollisionSkin>, bool> decided = new Dictionary<System.Tuple<CollisionSkin, CollisionSkin>, bool>();
            float h = dt / steps;
            for (int s = 0; s < steps; s++)
                Step(h, decided);

            foreach (Body b in bodies)
                b.ClearForces();

            if (EnableFreezing)
                Freeze(dt);
        }

        private void Freeze(float dt)
        {
            foreach (Body b in bodies)
            {
                if (!b.IsMoving || !b.AllowFreezing)
                    continue;
                if (b.Velocity.Length() < FreezeSpeed && b.AngularVelocity.Length() < FreezeAngularSpeed)
                {
                    b.StillTime += dt;
                    if (b.StillTime >= FreezeTime)
                    {
                        b.SetInactive();
                        b.Velocity = Vector3.Zero;
                        b.AngularVelocity = Vector3.Zero;
                    }
                }
                else
                {
                    b.StillTime = 0;
                }
            }
        }

        private static float SmallestSize(CollisionSkin skin)
        {
            if (skin == null || skin.NumPrimitives == 0)
                return 1.0f;
            float size = float.MaxValue;
            for (int i = 0; i < skin.NumPrimitives; i++)
            {
                Primitive p = skin.GetPrimitiveLocal(i);
                if (p is Sphere) size = System.Math.Min(size, ((Sphere)p).Radius);
                else if (p is Capsule) size = System.Math.Min(size, ((Capsule)p).Radius);
                else if (p is Box)
                {
                    Vector3 l = ((Box)p).SideLengths * 0.5f;
                    size = System.Math.Min(size, System.Math.Min(l.X, System.Math.Min(l.Y, l.Z)));
                }
            }
            return size == float.MaxValue ? 1.0f : size;
        }

        private void Step(float h, Dictionary<System.Tuple<CollisionSkin, CollisionSkin>, bool> decided)
        {
            Body[] moving = bodies.FindAll(b => b.IsMoving).ToArray();

            // Velocities from gravity, forces and torques.
            foreach (Body b in moving)
            {
                Vector3 acc = b.Force * b.InverseMass;
                if (b.ApplyGravity)
                    acc += Gravity;
                b.Velocity += acc * h;
                b.AngularVelocity += JM.Mul(b.Torque, b.WorldInvInertia) * h;
                b.PseudoVelocity = Vector3.Zero;
                b.PseudoAngularVelocity = Vector3.Zero;
            }

            List<Contact> contacts = collisionSystem != null ? FindContacts(decided, h) : new List<Contact>();
            Solve(contacts, h);

            foreach (Body b in bodies.ToArray())
            {
                if (!b.IsMoving)
                    continue;
                b.Position += (b.Velocity + b.PseudoVelocity) * h;
                b.Orientation = JM.Integrate(b.Orientation, b.AngularVelocity + b.PseudoAngularVelocity, h);
                b.PseudoVelocity = Vector3.Zero;
                b.PseudoAngularVelocity = Vector3.Zero;
            }
        }

        #region Contacts

        private class Contact
        {
            public Body B0, B1;
            public Vector3 Point, Normal, R0, R1, T1, T2;
            public float Depth, Restitution, StaticFriction, DynamicFriction;
            public float NormalMass, T1Mass, T2Mass, TargetVn;
            public float Jn, Jt1, Jt2, Jp;
        }

        private static bool Moves(Body b)
        {
            return b != null && b.IsMoving;
        }

        private List<Contact> FindContacts(Dictionary<System.Tuple<CollisionSkin, CollisionSkin>, bool> decided, float h)
        {
            List<Contact> result = new List<Contact>();
            HashSet<System.Tuple<CollisionSkin, CollisionSkin>> done = new HashSet<System.Tuple<CollisionSkin, CollisionSkin>>();
            // A body woken by a contact must meet its other contacts (e.g. the floor it rests on)
            // in the same step, so the search runs again while bodies wake up.
            for (int round = 0; round < 4; round++)
            {
                if (!FindContactsRound(decided, h, result, done))
                    break;
            }
            return result;
        }

        /// <summary>One search over the pairs not yet looked at; true when it woke a body.</summary>
        private bool FindContactsRound(Dictionary<System.Tuple<CollisionSkin, CollisionSkin>, bool> decided, float h,
            List<Contact> result, HashSet<System.Tuple<CollisionSkin, CollisionSkin>> done)
        {
            bool woke = false;
            List<CollisionSkin> skins = new List<CollisionSkin>();
            foreach (CollisionSkin skin in collisionSystem.CollisionSkins)
                if (skin.NumPrimitives > 0)
                    skins.Add(skin);
            BoundingBox[] boxes = new BoundingBox[skins.Count];
            bool[] movingSkin = new bool[skins.Count];
            for (int i = 0; i < skins.Count; i++)
            {
                boxes[i] = skins[i].WorldBoundingBox;
                movingSkin[i] = Moves(skins[i].Owner);
                if (movingSkin[i])
                {
                    // Swept over this step, for the early (speculative) contacts below.
                    Vector3 move = skins[i].Owner.Velocity * h;
                    boxes[i] = new BoundingBox(boxes[i].Min + Vector3.Min(move, Vector3.Zero), boxes[i].Max + Vector3.Max(move, Vector3.Zero));
                }
            }
            List<KeyValuePair<int, int>> pairs = new List<KeyValuePair<int, int>>();
            collisionSystem.FindPairs(skins, boxes, movingSkin, Margin, pairs);

            List<ContactPoint> points = new List<ContactPoint>();
            foreach (KeyValuePair<int, int> pair in pairs)
            {
                CollisionSkin s0 = skins[pair.Key], s1 = skins[pair.Value];
                if (s0.Owner != null && s0.Owner == s1.Owner)
                    continue;
                if (s0.NonCollidables.Contains(s1) || s1.NonCollidables.Contains(s0))
                    continue;
                // An earlier skin may have been taken out by a callback.
                if (s0.CollisionSystem != collisionSystem || s1.CollisionSystem != collisionSystem)
                    continue;
                if (!Moves(s0.Owner) && !Moves(s1.Owner))
                    continue;
                if (!done.Add(System.Tuple.Create(s0, s1)) || !done.Add(System.Tuple.Create(s1, s0)))
                    continue;

                // Pairs nobody listens to also get early contacts, up to this step's travel
                // apart, so that a body about to land (or pushed onto what it rests on) is held
                // at the surface; a pair with a callback is reported only when it touches.
                bool listened = s0.HasCallbacks || s1.HasCallbacks;
                float margin = Margin;
                if (!listened)
                    margin += (Speed(s0.Owner) + Speed(s1.Owner)) * h;

                List<Primitive> w0 = s0.WorldPrimitives(), w1 = s1.WorldPrimitives();
                int first = result.Count;
                for (int i = 0; i < w0.Count; i++)
                    for (int j = 0; j < w1.Count; j++)
                    {
                        points.Clear();
                        Detect.Collide(w0[i], w1[j], points, margin);
                        if (points.Count == 0)
                            continue;
                        MaterialProperties m0 = s0.GetMaterialProperties(i), m1 = s1.GetMaterialProperties(j);
                        foreach (ContactPoint p in points)
                        {
                            Contact c = new Contact();
                            c.B0 = s0.Owner;
                            c.B1 = s1.Owner;
                            c.Point = p.Point;
                            c.Normal = p.Normal;
                            c.Depth = p.Depth;
                            c.Restitution = m0.Elasticity * m1.Elasticity;
                            c.StaticFriction = m0.StaticRoughness * m1.StaticRoughness;
                            c.DynamicFriction = m0.DynamicRoughness * m1.DynamicRoughness;
                            result.Add(c);
                        }
                    }
                if (result.Count == first)
                    continue;

                // A touching pair: both skins' callbacks, once per Integrate; a false from any of
                // them leaves the pair unresolved.
                System.Tuple<CollisionSkin, CollisionSkin> key = System.Tuple.Create(s0, s1);
                bool resolve;
                bool moved = false;
                if (!decided.TryGetValue(key, out resolve))
                {
                    Vector3 p0 = Where(s0.Owner), p1 = Where(s1.Owner);
                    bool r0 = s0.RaiseCallbacks(s1);
                    bool r1 = s1.RaiseCallbacks(s0);
                    resolve = r0 && r1;
                    decided[key] = resolve;
                    decided[System.Tuple.Create(s1, s0)] = resolve;
                    moved = Where(s0.Owner) != p0 || Where(s1.Owner) != p1;
                }
                // A callback may have moved, parked or removed either body: the contacts found
                // before it no longer hold.
                if (!resolve || moved || s0.CollisionSystem != collisionSystem || s1.CollisionSystem != collisionSystem
                    || (!Moves(s0.Owner) && !Moves(s1.Owner)))
                {
                    result.RemoveRange(first, result.Count - first);
                    continue;
                }
                // A moving body wakes a frozen one it strikes or presses into (not one it merely
                // rests on).
                if (Frozen(s0.Owner) || Frozen(s1.Owner))
                {
                    float wakeSpeed = 2 * Gravity.Length() * h + 0.25f;
                    for (int k = first; k < result.Count; k++)
                    {
                        Contact c = result[k];
                        Vector3 v = Vector3.Zero;
                        if (Moves(c.B0)) v += c.B0.GetVelocity(c.Point - c.B0.Position);
                        if (Moves(c.B1)) v -= c.B1.GetVelocity(c.Point - c.B1.Position);
                        if (Vector3.Dot(v, c.Normal) < -wakeSpeed || c.Depth > WakeDepth)
                        {
                            if (Frozen(s0.Owner)) s0.Owner.SetActive();
                            if (Frozen(s1.Owner)) s1.Owner.SetActive();
                            woke = true;
                            break;
                        }
                    }
                }
            }
            return woke;
        }

        private static float Speed(Body b)
        {
            return Moves(b) ? b.Velocity.Length() : 0;
        }

        private static Vector3 Where(Body b)
        {
            return b != null ? b.Position : Vector3.Zero;
        }

        private static bool Frozen(Body b)
        {
            return b != null && b.System != null && !b.Immovable && !b.IsActive;
        }

        #endregion

        #region Solver

        private static float InvMass(Body b) { return Moves(b) ? b.InverseMass : 0; }

        private static Matrix InvInertia(Body b) { return Moves(b) ? b.WorldInvInertia : JM.Zero3(); }

        private static float EffectiveMass(Contact c, Vector3 dir)
        {
            float k = InvMass(c.B0) + InvMass(c.B1);
            Vector3 a0 = JM.Mul(Vector3.Cross(c.R0, dir), InvInertia(c.B0));
            Vector3 a1 = JM.Mul(Vector3.Cross(c.R1, dir), InvInertia(c.B1));
            k += Vector3.Dot(Vector3.Cross(a0, c.R0), dir) + Vector3.Dot(Vector3.Cross(a1, c.R1), dir);
            return k > 1e-12f ? 1.0f / k : 0;
        }

        private static Vector3 RelativeVelocity(Contact c)
        {
            Vector3 v = Vector3.Zero;
            if (Moves(c.B0)) v += c.B0.Velocity + Vector3.Cross(c.B0.AngularVelocity, c.R0);
            if (Moves(c.B1)) v -= c.B1.Velocity + Vector3.Cross(c.B1.AngularVelocity, c.R1);
            return v;
        }

        private static Vector3 RelativePseudoVelocity(Contact c)
        {
            Vector3 v = Vector3.Zero;
            if (Moves(c.B0)) v += c.B0.PseudoVelocity + Vector3.Cross(c.B0.PseudoAngularVelocity, c.R0);
            if (Moves(c.B1)) v -= c.B1.PseudoVelocity + Vector3.Cross(c.B1.PseudoAngularVelocity, c.R1);
            return v;
        }

        private static void ApplyImpulse(Contact c, Vector3 p)
        {
            if (Moves(c.B0))
            {
                c.B0.Velocity += p * c.B0.InverseMass;
                c.B0.AngularVelocity += JM.Mul(Vector3.Cross(c.R0, p), c.B0.WorldInvInertia);
            }
            if (Moves(c.B1))
            {
                c.B1.Velocity -= p * c.B1.InverseMass;
                c.B1.AngularVelocity -= JM.Mul(Vector3.Cross(c.R1, p), c.B1.WorldInvInertia);
            }
        }

        private static void ApplyPseudoImpulse(Contact c, Vector3 p)
        {
            if (Moves(c.B0))
            {
                c.B0.PseudoVelocity += p * c.B0.InverseMass;
                c.B0.PseudoAngularVelocity += JM.Mul(Vector3.Cross(c.R0, p), c.B0.WorldInvInertia);
            }
            if (Moves(c.B1))
            {
                c.B1.PseudoVelocity -= p * c.B1.InverseMass;
                c.B1.PseudoAngularVelocity -= JM.Mul(Vector3.Cross(c.R1, p), c.B1.WorldInvInertia);
            }
        }

        private void Solve(List<Contact> contacts, float h)
        {
            if (contacts.Count == 0)
                return;
            // Slower approaches than this come to rest instead of bouncing.
            float restingSpeed = 2 * Gravity.Length() * h + 0.25f;
            foreach (Contact c in contacts)
            {
                c.R0 = c.B0 != null ? c.Point - c.B0.Position : Vector3.Zero;
                c.R1 = c.B1 != null ? c.Point - c.B1.Position : Vector3.Zero;
                c.NormalMass = EffectiveMass(c, c.Normal);
                Vector3 v = RelativeVelocity(c);
                float vn = Vector3.Dot(v, c.Normal);
                // A fast approach bounces (when it reaches the surface within this step); otherwise
                // the bodies may close a gap but not go deeper.
                if (vn < -restingSpeed && (c.Depth >= 0 || vn * h < c.Depth))
                    c.TargetVn = -c.Restitution * vn;
                else
                    c.TargetVn = c.Depth < 0 ? c.Depth / h : 0;
                Vector3 vt = v - c.Normal * vn;
                c.T1 = vt.LengthSquared() > 1e-8f ? Vector3.Normalize(vt) : JM.Perpendicular(c.Normal);
                c.T2 = Vector3.Cross(c.Normal, c.T1);
                c.T1Mass = EffectiveMass(c, c.T1);
                c.T2Mass = EffectiveMass(c, c.T2);
            }

            int iterations = System.Math.Max(10, System.Math.Min(30, NumContactIterations));
            for (int it = 0; it < iterations; it++)
            {
                foreach (Contact c in contacts)
                {
                    Vector3 v = RelativeVelocity(c);
                    float vn = Vector3.Dot(v, c.Normal);
                    float jn = System.Math.Max(c.Jn + (c.TargetVn - vn) * c.NormalMass, 0);
                    float dj = jn - c.Jn;
                    c.Jn = jn;
                    if (dj != 0)
                        ApplyImpulse(c, c.Normal * dj);

                    // Friction, bounded by the normal impulse.
                    v = RelativeVelocity(c);
                    float slide = (v - c.Normal * Vector3.Dot(v, c.Normal)).Length();
                    float mu = slide < 0.1f ? c.StaticFriction : c.DynamicFriction;
                    float limit = mu * c.Jn;
                    float jt1 = JM.Clamp(c.Jt1 - Vector3.Dot(v, c.T1) * c.T1Mass, -limit, limit);
                    float jt2 = JM.Clamp(c.Jt2 - Vector3.Dot(v, c.T2) * c.T2Mass, -limit, limit);
                    Vector3 pt = c.T1 * (jt1 - c.Jt1) + c.T2 * (jt2 - c.Jt2);
                    c.Jt1 = jt1;
                    c.Jt2 = jt2;
                    if (pt != Vector3.Zero)
                        ApplyImpulse(c, pt);
                }
            }

            // Overlaps are pushed out with correction velocities that are dropped after the move.
            for (int it = 0; it < iterations; it++)
            {
                foreach (Contact c in contacts)
                {
                    float target = Relaxation * System.Math.Max(c.Depth - Slop, 0) / h;
                    float vn = Vector3.Dot(RelativePseudoVelocity(c), c.Normal);
                    float jp = System.Math.Max(c.Jp + (target - vn) * c.NormalMass, 0);
                    float dj = jp - c.Jp;
                    c.Jp = jp;
                    if (dj != 0)
                        ApplyPseudoImpulse(c, c.Normal * dj);
                }
            }
        }

        #endregion
    }
}
