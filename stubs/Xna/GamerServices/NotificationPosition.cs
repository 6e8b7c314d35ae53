// Stand-in for XNA's NotificationPosition: where Guide notifications would appear (kept only).
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum NotificationPosition
    {
        TopLeft,
        TopCenter,
        BottomCenter
    }
}
