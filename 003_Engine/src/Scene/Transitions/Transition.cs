/*
 * Base for scene transitions. Subclasses set the two scene durations and the start of the next
 * scene, and Render draws from the previous and next scene textures at a given transition time.
 */
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Scene.Transitions {
    public abstract class Transition : IDisposable {
        public float PreviousSceneDuration { get; protected set; }
        public float NextSceneDuration { get; protected set; }
        public float NextSceneStart { get; protected set; }

        protected Transition() {}

        public abstract void Render(float transitionTime, Texture2D previousScene, Texture2D nextScene);

        public abstract void Dispose();
    }
}
