// Part of the JigLibX stand-in (stubs/JigLibX): the pin-to-a-world-point constraint, as JigLibX.Physics.ConstraintWorldPoint.
namespace JigLibX.Physics
{
    /// <summary>
    /// Created by the games as an object picker they never attach; it holds nothing.
    /// </summary>
    public class ConstraintWorldPoint : Constraint
    {
        public ConstraintWorldPoint()
        {
        }
    }
}
