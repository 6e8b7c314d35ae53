/*
 * Ten stages in order, FIRST to TENTH, with values 0 to 9.
 */
namespace _3D4moku
{
    enum STAGE
    {
        FIRST,
        SECOND,
        THIRD,
        FOURTH,
        FIFTH,
        SIXTH,
        SEVENTH,
        EIGHTH,
        NINTH,
        TENTH,
    };
}
