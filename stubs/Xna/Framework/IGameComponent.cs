// Stand-in for the XNA Framework 3.1 IGameComponent interface.
namespace Microsoft.Xna.Framework
{
    public interface IGameComponent
    {
        void Initialize();
    }
}
