using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Physics;

namespace ModShooter.GameSystem
{
    /// <summary>
    /// Pushes its body each physics step with the force and torque last set, then clears them, so a
    /// force set once acts for one step. Constrained axes keep the body from turning except about
    /// them.
    /// </summary>
    public class BasicController : Controller
    {
        private Body body;
        private List<Vector3> constrainedAxes = new List<Vector3>();

        public Vector3 Force { get; set; }
        public Vector3 Torque { get; set; }

        /// <summary>
        /// Where the force acts, in world space; with none set it acts on the centre of mass.
        /// </summary>
        public Vector3? PointForcePosition { get; set; }

        public BasicController(Body body)
        {
            this.body = body;
        }

        public void Initialize()
        {
            EnableController();
        }

        /// <summary>
        /// The body may turn about this axis only; each further axis narrows it again.
        /// </summary>
        public void ConstrainRotation(Vector3 axis)
        {
            constrainedAxes.Add(Vector3.Normalize(axis));
        }

        public override void UpdateController(float dt)
        {
            if (Force != Vector3.Zero)
            {
                if (PointForcePosition.HasValue)
                    body.AddWorldForce(Force, PointForcePosition.Value);
                else
                    body.AddWorldForce(Force);
                body.SetActive();
            }
            if (Torque != Vector3.Zero)
            {
                body.AddWorldTorque(Torque);
                body.SetActive();
            }
            Force = Vector3.Zero;
            Torque = Vector3.Zero;
            PointForcePosition = null;

            foreach (Vector3 axis in constrainedAxes)
            {
                body.AngularVelocity = Vector3.Dot(body.AngularVelocity, axis) * axis;
            }
            // Contacts within the step must not turn the body about a locked axis either.
            if (constrainedAxes.Count > 1)
                body.SetBodyInvInertia(0, 0, 0);
            else if (constrainedAxes.Count == 1)
                body.SetBodyInvInertia(0, 1 / body.BodyInertia.M22, 0);
        }
    }
}
