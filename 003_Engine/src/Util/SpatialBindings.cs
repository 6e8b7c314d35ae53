using Engine.Anim;
using Engine.SceneGraph;
using Microsoft.Xna.Framework;

namespace Engine.Util
{
    public static class SpatialBindings
    {
        /// <summary>
        /// Feeds the spatials local translation with controller values.
        /// This method is used to lower the threshold of having animated scenes
        /// based on simple meshes that are already translated in the scene.
        /// </summary>
        public static void bindTranslationController(Spatial spatial, IController<Vector3> controller)
        {
            spatial.OnUpdate += (sender, appTime) => sender.Local.Translation += controller.Update(appTime);
        }
    }
}
