// Stand-in for XNA's GamerServicesDispatcher: gamer services have nothing pending to pump here.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class GamerServicesDispatcher
    {
        public static void Update()
        {
        }
    }
}
