/*
 * Groups an array of SphereObject values with a float array named Life.
 */
namespace Xbox360Game1
{
    public struct Blist
    {
        public SphereObject[] balls;
        public float[] Life;
    }
}
