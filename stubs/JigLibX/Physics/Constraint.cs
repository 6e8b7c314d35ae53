// Part of the JigLibX stand-in (stubs/JigLibX): the base of constraints, as JigLibX.Physics.Constraint.
namespace JigLibX.Physics
{
    /// <summary>
    /// A constraint listed in the current physics system while enabled. The stand-in's callers
    /// only create constraints and clear the system's list.
    /// </summary>
    public abstract class Constraint
    {
        private PhysicsSystem system;

        public bool IsConstraintEnabled
        {
            get { return system != null; }
        }

        public void EnableConstraint()
        {
            if (system != null || PhysicsSystem.CurrentPhysicsSystem == null)
                return;
            system = PhysicsSystem.CurrentPhysicsSystem;
            system.AddConstraint(this);
        }

        public void DisableConstraint()
        {
            if (system == null)
                return;
            system.RemoveConstraint(this);
            system = null;
        }
    }
}
