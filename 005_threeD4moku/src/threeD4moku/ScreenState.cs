/*
 * The two states a screen can be in: active or hidden.
 */
namespace threeD4moku
{
    public enum ScreenState
    {
        Active,
        Hidden
    }


}
