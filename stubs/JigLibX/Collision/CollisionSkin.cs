// Part of the JigLibX stand-in (stubs/JigLibX): a body's collision shapes, as JigLibX.Collision.CollisionSkin.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Geometry;
using JigLibX.Math;
using JigLibX.Physics;

namespace JigLibX.Collision
{
    /// <summary>
    /// Called for a touching pair with the skin it was registered on first. When any callback of
    /// either skin returns false, the pair is not resolved (the bodies pass through each other).
    /// </summary>
    public delegate bool CollisionCallbackFn(CollisionSkin skin0, CollisionSkin skin1);

    /// <summary>
    /// The primitives of a body with their materials, held in body space (copies of the shapes
    /// given to AddPrimitive), and placed in the world where the owner body is.
    /// </summary>
    public class CollisionSkin
    {
        private readonly List<Primitive> primitivesLocal = new List<Primitive>();
        private readonly List<MaterialProperties> materials = new List<MaterialProperties>();
        private readonly List<CollisionSkin> nonCollidables = new List<CollisionSkin>();

        // World copies, remade when the owner has moved.
        private List<Primitive> primitivesWorld;
        private Vector3 worldForPosition;
        private Matrix worldForOrientation;

        public CollisionSkin(Body owner)
        {
            Owner = owner;
        }

        public Body Owner { get; internal set; }

        /// <summary>The collision system the skin is in, or null.</summary>
        internal CollisionSystem CollisionSystem { get; set; }

        public event CollisionCallbackFn callbackFn;

        /// <summary>Skins this one never collides with.</summary>
        public List<CollisionSkin> NonCollidables
        {
            get { return nonCollidables; }
        }

        internal int NumPrimitives
        {
            get { return primitivesLocal.Count; }
        }

        /// <summary>Adds a copy of prim; returns its index.</summary>
        public int AddPrimitive(Primitive prim, MaterialProperties matProps)
        {
            primitivesLocal.Add(prim.Clone());
            materials.Add(matProps);
            primitivesWorld = null;
            return primitivesLocal.Count - 1;
        }

        public void RemoveAllPrimitives()
        {
            primitivesLocal.Clear();
            materials.Clear();
            primitivesWorld = null;
        }

        public Primitive GetPrimitiveLocal(int prim)
        {
            return primitivesLocal[prim];
        }

        internal MaterialProperties GetMaterialProperties(int prim)
        {
            return materials[prim];
        }

        /// <summary>Moves every primitive by transform, within the skin (body) space.</summary>
        public void ApplyLocalTransform(Transform transform)
        {
            foreach (Primitive p in primitivesLocal)
                p.Transform = p.Transform.Then(transform);
            primitivesWorld = null;
        }

        /// <summary>
        /// Mass, centre of mass, inertia about the skin origin and inertia about the centre of
        /// mass of all primitives. A given mass is shared by volume; a density is per volume.
        /// </summary>
        public void GetMassProperties(PrimitiveProperties primitiveProperties, out float mass, out Vector3 centerOfMass,
            out Matrix inertiaTensor, out Matrix inertiaTensorCoM)
        {
            int n = primitivesLocal.Count;
            float[] vol = new float[n];
            float totalVol = 0;
            for (int i = 0; i < n; i++)
            {
                vol[i] = primitivesLocal[i].GetVolume(primitiveProperties.MassDistribution);
                totalVol += vol[i];
            }
            mass = 0;
            Vector3 moment = Vector3.Zero;
            inertiaTensor = JM.Zero3();
            for (int i = 0; i < n; i++)
            {
                float m;
                if (primitiveProperties.MassType == PrimitiveProperties.MassTypeEnum.Density)
                    m = primitiveProperties.MassOrDensity * vol[i];
                else
                    m = totalVol > 0 ? primitiveProperties.MassOrDensity * vol[i] / totalVol : primitiveProperties.MassOrDensity / n;
                Vector3 com; Matrix it;
                primitivesLocal[i].GetMassProperties(primitiveProperties.MassDistribution, m, out com, out it);
                mass += m;
                moment += com * m;
                inertiaTensor = JM.Add3(inertiaTensor, JM.Add3(it, JM.PointInertia(m, com)));
            }
            centerOfMass = mass > 0 ? moment / mass : Vector3.Zero;
            inertiaTensorCoM = JM.Add3(inertiaTensor, JM.Scale3(JM.PointInertia(mass, centerOfMass), -1));
        }

        /// <summary>The outline of the primitives in body space, white, as a line strip.</summary>
        public VertexPositionColor[] GetLocalSkinWireframe()
        {
            List<Vector3> points = new List<Vector3>();
            foreach (Primitive p in primitivesLocal)
                p.AddWireframe(points);
            VertexPositionColor[] result = new VertexPositionColor[points.Count];
            for (int i = 0; i < result.Length; i++)
                result[i] = new VertexPositionColor(points[i], Color.White);
            return result;
        }

        internal BoundingBox WorldBoundingBox
        {
            get
            {
                List<Primitive> world = WorldPrimitives();
                if (world.Count == 0)
                {
                    Vector3 p = Owner != null ? Owner.Position : Vector3.Zero;
                    return new BoundingBox(p, p);
                }
                BoundingBox box = world[0].GetBoundingBox();
                for (int i = 1; i < world.Count; i++)
                {
                    BoundingBox b = world[i].GetBoundingBox();
                    box = new BoundingBox(Vector3.Min(box.Min, b.Min), Vector3.Max(box.Max, b.Max));
                }
                return box;
            }
        }

        internal List<Primitive> WorldPrimitives()
        {
            Vector3 pos = Owner != null ? Owner.Position : Vector3.Zero;
            Matrix orient = Owner != null ? Owner.Orientation : Matrix.Identity;
            if (primitivesWorld == null || pos != worldForPosition || orient != worldForOrientation)
            {
                Transform t = new Transform(pos, orient);
                List<Primitive> world = new List<Primitive>(primitivesLocal.Count);
                foreach (Primitive p in primitivesLocal)
                    world.Add(p.Placed(t));
                primitivesWorld = world;
                worldForPosition = pos;
                worldForOrientation = orient;
            }
            return primitivesWorld;
        }

        internal bool HasCallbacks
        {
            get { return callbackFn != null; }
        }

        /// <summary>Runs every callback of this skin; false when any of them refuses the pair.</summary>
        internal bool RaiseCallbacks(CollisionSkin other)
        {
            CollisionCallbackFn fn = callbackFn;
            if (fn == null)
                return true;
            bool result = true;
            foreach (CollisionCallbackFn f in fn.GetInvocationList())
                if (!f(this, other))
                    result = false;
            return result;
        }
    }
}
