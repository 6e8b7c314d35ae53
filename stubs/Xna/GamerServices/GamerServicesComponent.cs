// Stand-in for XNA's GamerServicesComponent: pumps the gamer services dispatcher each frame.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            GamerServicesDispatcher.Update();
            base.Update(gameTime);
        }
    }
}
