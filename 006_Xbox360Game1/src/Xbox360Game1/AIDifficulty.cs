/*
 * Lists three AI difficulty levels, Easy through Hard, numbered 0 to 2.
 */
namespace Xbox360Game1
{
    public enum AIDifficulty
    {
        Easy,
        Medium,
        Hard
    }
}
