/*
 * Names seven item kinds; None is zero, the default for unset fields.
 */
namespace Xbox360Game1
{
    public enum ItemType
    {
        None,
        Health,
        Explosion,
        ColorChange,
        SuperBall,
        TripleShot,
        Repel
    }
}
