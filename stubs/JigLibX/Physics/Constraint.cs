// Part of the JigLibX stand-in (stubs/JigLibX): the base of constraints, as JigLibX.Physics.Constraint.
namespace JigLibX.Physics
{
    /// <summary>
    /// The kind of PhysicsSystem.Constraints. The games only create constraints and clear that
    /// list; none is ever attached, so a constraint holds nothing.
    /// </summary>
    public abstract class Constraint
    {
    }
}
