// Part of the JigLibX stand-in (stubs/JigLibX): the velocity damper constraint, as JigLibX.Physics.ConstraintVelocity.
namespace JigLibX.Physics
{
    /// <summary>
    /// Created by the games as a damper they never attach; it holds nothing.
    /// </summary>
    public class ConstraintVelocity : Constraint
    {
        public ConstraintVelocity()
        {
        }
    }
}
