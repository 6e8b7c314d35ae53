// Part of the JigLibX stand-in (stubs/JigLibX): the base of per-step controllers, as JigLibX.Physics.Controller.
namespace JigLibX.Physics
{
    /// <summary>
    /// Something that acts on bodies every physics step (UpdateController runs at the start of
    /// each Integrate) while it is enabled in the current physics system.
    /// </summary>
    public abstract class Controller
    {
        private PhysicsSystem system;

        public void EnableController()
        {
            if (system != null || PhysicsSystem.CurrentPhysicsSystem == null)
                return;
            system = PhysicsSystem.CurrentPhysicsSystem;
            system.AddController(this);
        }

        public void DisableController()
        {
            if (system == null)
                return;
            system.RemoveController(this);
            system = null;
        }

        public abstract void UpdateController(float dt);
    }
}
