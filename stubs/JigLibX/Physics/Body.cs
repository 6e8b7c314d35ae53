// Part of the JigLibX stand-in (stubs/JigLibX): a rigid body, as JigLibX.Physics.Body.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Collision;
using JigLibX.Math;

namespace JigLibX.Physics
{
    /// <summary>
    /// A rigid body: its Position is its centre of mass (callers shift the skin onto it), its
    /// Orientation a rotation matrix. EnableBody puts it (and its skin) into the current physics
    /// system. It moves under gravity, forces and contacts while enabled, active and not
    /// Immovable; an inactive body waits until a moving body touches it.
    /// </summary>
    public class Body
    {
        private Vector3 position = Vector3.Zero;
        private Matrix orientation = Matrix.Identity;
        private Vector3 velocity = Vector3.Zero;
        private Vector3 angularVelocity = Vector3.Zero;
        private float mass = 1.0f;
        private float invMass = 1.0f;
        private Matrix bodyInertia = Matrix.Identity;
        private Matrix bodyInvInertia = Matrix.Identity;
        private Vector3 force = Vector3.Zero;
        private Vector3 torque = Vector3.Zero;
        private CollisionSkin collisionSkin;
        private bool immovable;
        private bool active = true;

        // Correction velocities of the current step (they move the body out of overlaps but are
        // not kept).
        internal Vector3 PseudoVelocity;
        internal Vector3 PseudoAngularVelocity;

        /// <summary>The physics system the body is enabled in, or null.</summary>
        internal PhysicsSystem System { get; set; }

        // Seconds the body has been (nearly) still, for freezing.
        internal float StillTime;

        public Body()
        {
            ApplyGravity = true;
            AllowFreezing = true;
        }

        public CollisionSkin CollisionSkin
        {
            get { return collisionSkin; }
            set
            {
                collisionSkin = value;
                if (value != null)
                    value.Owner = this;
            }
        }

        /// <summary>Anything the game wants to hang on the body.</summary>
        public object ExternalData { get; set; }

        /// <summary>Placing a body wakes it when frozen.</summary>
        public Vector3 Position
        {
            get { return position; }
            set
            {
                position = value;
                Wake();
            }
        }

        /// <summary>Turning a body wakes it when frozen.</summary>
        public Matrix Orientation
        {
            get { return orientation; }
            set
            {
                orientation = JM.Orthonormalize(value);
                Wake();
            }
        }

        /// <summary>Setting a velocity that is not zero wakes a frozen body.</summary>
        public Vector3 Velocity
        {
            get { return velocity; }
            set
            {
                velocity = value;
                if (value != Vector3.Zero)
                    Wake();
            }
        }

        /// <summary>World-space angular velocity in radians a second.</summary>
        public Vector3 AngularVelocity
        {
            get { return angularVelocity; }
            set
            {
                angularVelocity = value;
                if (value != Vector3.Zero)
                    Wake();
            }
        }

        public float Mass
        {
            get { return mass; }
            set
            {
                mass = value;
                invMass = value > 0 ? 1.0f / value : 0;
            }
        }

        internal float InverseMass
        {
            get { return invMass; }
        }

        /// <summary>The inertia tensor in body space, about the centre of mass.</summary>
        public Matrix BodyInertia
        {
            get { return bodyInertia; }
            set
            {
                bodyInertia = value;
                bodyInvInertia = JM.Invert3(value);
            }
        }

        /// <summary>
        /// Sets the inverse inertia about the body's own axes; a zero stops turning about that axis.
        /// </summary>
        public void SetBodyInvInertia(float xx, float yy, float zz)
        {
            bodyInvInertia = JM.Diagonal(xx, yy, zz);
            bodyInertia = JM.Diagonal(xx != 0 ? 1 / xx : 0, yy != 0 ? 1 / yy : 0, zz != 0 ? 1 / zz : 0);
        }

        internal Matrix WorldInvInertia
        {
            get { return JM.RotateInertia(bodyInvInertia, orientation); }
        }

        public bool Immovable
        {
            get { return immovable; }
            set { immovable = value; }
        }

        public bool ApplyGravity { get; set; }

        /// <summary>
        /// Whether the body may freeze (become inactive) after resting a while, when its physics
        /// system has EnableFreezing.
        /// </summary>
        public bool AllowFreezing { get; set; }

        public bool IsActive
        {
            get { return active; }
        }

        public void SetActive()
        {
            active = true;
            StillTime = 0;
        }

        public void SetInactive()
        {
            active = false;
        }

        public bool IsBodyEnabled
        {
            get { return System != null; }
        }

        /// <summary>Adds the body, and its skin, to the current physics system.</summary>
        public void EnableBody()
        {
            if (System != null || PhysicsSystem.CurrentPhysicsSystem == null)
                return;
            PhysicsSystem.CurrentPhysicsSystem.AddBody(this);
        }

        /// <summary>Takes the body, and its skin, out of its physics system.</summary>
        public void DisableBody()
        {
            if (System != null)
                System.RemoveBody(this);
        }

        /// <summary>Places the body and stops it (velocities are cleared); wakes it when frozen.</summary>
        public void MoveTo(Vector3 pos, Matrix orientation)
        {
            position = pos;
            Orientation = orientation;
            velocity = Vector3.Zero;
            angularVelocity = Vector3.Zero;
        }

        /// <summary>True when the physics moves the body.</summary>
        internal bool IsMoving
        {
            get { return System != null && !immovable && active && invMass > 0; }
        }

        #region Forces and impulses

        internal Vector3 Force
        {
            get { return force; }
        }

        internal Vector3 Torque
        {
            get { return torque; }
        }

        public void AddWorldForce(Vector3 f)
        {
            Wake();
            force += f;
        }

        /// <summary>A force at a world point: it also turns the body about its centre.</summary>
        public void AddWorldForce(Vector3 f, Vector3 pos)
        {
            Wake();
            force += f;
            torque += Vector3.Cross(pos - position, f);
        }

        public void AddWorldTorque(Vector3 t)
        {
            Wake();
            torque += t;
        }

        /// <summary>Forces, impulses, placing and setting a velocity wake a frozen body.</summary>
        private void Wake()
        {
            if (System != null && !active && !immovable)
                SetActive();
        }

        internal void ClearForces()
        {
            force = Vector3.Zero;
            torque = Vector3.Zero;
        }

        public void ApplyWorldImpulse(Vector3 impulse)
        {
            if (immovable)
                return;
            Wake();
            velocity += impulse * invMass;
        }

        public void ApplyWorldImpulse(Vector3 impulse, Vector3 pos)
        {
            if (immovable)
                return;
            Wake();
            velocity += impulse * invMass;
            angularVelocity += JM.Mul(Vector3.Cross(pos - position, impulse), WorldInvInertia);
        }

        /// <summary>The velocity of the body's point at relPos from its centre (world axes).</summary>
        internal Vector3 GetVelocity(Vector3 relPos)
        {
            return velocity + Vector3.Cross(angularVelocity, relPos);
        }

        #endregion

        /// <summary>Places skin-space wireframe points where the body is.</summary>
        public void TransformWireframe(VertexPositionColor[] wireFrame)
        {
            Transform t = new Transform(position, orientation);
            for (int i = 0; i < wireFrame.Length; i++)
                wireFrame[i].Position = t.Apply(wireFrame[i].Position);
        }
    }
}
