/*
 * An abstract timed scene that owns a scene-graph root and a list of 2D post effects. Update
 * advances the node tree and then calls the subclass's OnUpdate. Render hands the tree to the
 * shared renderer. ApplyEffects runs each queued effect through Renderer.ApplyEffect in list order
 * and then empties the list, so subclasses must queue post effects again on every frame.
 */
using System.Collections.Generic;
using Engine.Graphics.Effects2D;
using Engine.SceneGraph;
using Engine.Graphics;

namespace Engine.Scene
{
    public abstract class Scene
    {
        protected Node RootNode { get; set; }
        protected List<Effect2D> PostEffects { get; private set; }

        public float Duration { get; private set; }

        protected Scene(float duration)
        {
            Duration = duration; 
            RootNode = new Node();
            // 3 is only the starting capacity; more effects can be added.
            PostEffects = new List<Effect2D>(3);
        }

        public void Update(float totalTime)
        {
            RootNode.Update(totalTime);
            OnUpdate(totalTime);
        }

        public virtual void Render()
        {
            RootNode.OnRender(Renderer.Singleton);
        }

        public void ApplyEffects()
        {
            foreach (Effect2D eff in PostEffects)
            {
                Renderer.Singleton.ApplyEffect(eff);
            }
            // The effects are cleared after use, so one that is not re-added next frame is not
            // applied.
            PostEffects.Clear();
        }

        protected abstract void OnUpdate(float totalTime);

        public abstract void Dispose();
    }
}
