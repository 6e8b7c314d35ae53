/*
 * Plays a sequence of scenes on a shared timeline, optionally joined by transitions. Scenes and
 * transitions are built with the fluent AddTransition and AddScene calls. Update must run before
 * Render each frame; it moves to the next scene when the current one's time is up and works out
 * how far into the scene and its transitions the clock is. Render draws the current scene and,
 * during a transition, captures scene output into two screen-sized targets and lets the transition
 * blend them.
 */
using System.Collections.Generic;
using Engine.Graphics;
using Engine.Scene.Transitions;
using Engine.Util;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Scene
{
    public class SceneManager
    {
        private List<Scene> _scenes = new List<Scene>();
        private List<Transition> _transitions = new List<Transition>();

        private Scene _currentScene;
        private Scene _nextScene;

        private Transition _startTransition;
        private Transition _endTransition;

        private int _currentIndex;
        private float _currentStartTime;

        private float _timeTillEnd;
        private float _timeTillStart;
        private float _fullTime;

        RenderTarget2D target1;
        RenderTarget2D target2;


        public SceneManager()
        {
            var device = Renderer.Singleton.Device;
            var pp = device.PresentationParameters;
            // Both targets match the back buffer size; they hold the outgoing and incoming scene
            // images during transitions.
            target1 = new RenderTarget2D(device, pp.BackBufferWidth, pp.BackBufferHeight, 1, SurfaceFormat.Color);
            target2 = new RenderTarget2D(device, pp.BackBufferWidth, pp.BackBufferHeight, 1, SurfaceFormat.Color);

        }

        public SceneManager AddScene(Scene s)
        {
            _fullTime += s.Duration;
            _scenes.Add(s);
            // _transitions stays parallel to _scenes: the entry at index i is the transition
            // leading into scene i, or null, and it is the one set by AddTransition before that
            // AddScene.
            _transitions.Add(_addedTransition);
            _addedTransition = null;
            // The current and next scene and both transitions are reset after each add, so the
            // manager always starts from the first scene.
            _currentScene = _scenes[0];
            _nextScene = _scenes.Count > 1 ? _scenes[1] : null;
            _startTransition = _transitions[0];
            _endTransition = _transitions.Count > 1 ? _transitions[1] : null;
            return this;
        }

        private Transition _addedTransition;

        public SceneManager AddTransition(Transition transition)
        {
            _addedTransition = transition;
            return this;
        }

        public void Dispose()
        {
            foreach (var s in _scenes)
            {
                s.Dispose();
            }

            foreach (var t in _transitions)
                if (t != null) t.Dispose();
            Prelude.Dispose(ref target1);
            Prelude.Dispose(ref target2);
        }

        public bool Update(float appTime)
        {
            if (appTime > _currentStartTime + _currentScene.Duration)
            {
                _currentIndex++;
                // Running past the last scene returns false and leaves _currentScene null, so
                // Render must not be called afterwards.
                if (_currentIndex >= _scenes.Count)
                {
                    _currentScene = null;
                    return false;
                }
                // The next scene's start is pulled back by the overlap; for example, scene A of 10
                // s with an end transition NextSceneStart of 2 makes scene B start at 8.
                _currentStartTime += _currentScene.Duration - (_endTransition != null ? _endTransition.NextSceneStart : 0);
                _currentScene = _scenes[_currentIndex];
                _nextScene = (_currentIndex < _scenes.Count - 1) ? _scenes[_currentIndex + 1] : null;

                _startTransition = _endTransition;
                _endTransition = (_currentIndex < _transitions.Count - 1) ? _transitions[_currentIndex + 1] : null;
            }

            _timeTillEnd = (_currentStartTime + _currentScene.Duration - appTime);
            _timeTillStart = appTime - _currentStartTime;

            _currentScene.Update(_timeTillStart);
            if ((_nextScene != null) && (_endTransition != null) && (_timeTillEnd <= _endTransition.NextSceneStart))
            {
                // The incoming scene gets the same local time it will have once it is current;
                // with the example above, at appTime 9 it receives 2 - 1 = 1.
                _nextScene.Update(_endTransition.NextSceneStart - _timeTillEnd);
            }
            return true;
        }

        public void Render()
        {
            Renderer.Singleton.BeginRendering();
            _currentScene.Render();
            Renderer.Singleton.EndRendering();
            _currentScene.ApplyEffects();

            if ((_endTransition != null) && (_timeTillEnd <= _endTransition.PreviousSceneDuration))
            {
                Renderer.Singleton.Present(target1);
                var dual = false;
                if ((_nextScene != null) && (_timeTillEnd <= _endTransition.NextSceneStart))
                {
                    dual = true;
                    Renderer.Singleton.BeginRendering();
                    _nextScene.Render();
                    Renderer.Singleton.EndRendering();
                    _nextScene.ApplyEffects();
                    Renderer.Singleton.Present(target2);
                }

                Renderer.Singleton.BeginRendering();
                // Progress runs from 0 as the end transition starts; the second texture is null
                // until the next scene has begun.
                _endTransition.Render
                (
                    _endTransition.PreviousSceneDuration - _timeTillEnd, target1.GetTexture(),
                    dual ? target2.GetTexture() : null
                );

                Renderer.Singleton.EndRendering();
            }

            if ((_startTransition != null) && (_timeTillStart <= _startTransition.NextSceneDuration))
            {
                Renderer.Singleton.Present(target1);
                Renderer.Singleton.BeginRendering();
                _startTransition.Render
                (
                    _startTransition.PreviousSceneDuration + _timeTillStart - _startTransition.NextSceneStart,
                    null, target1.GetTexture()
                );
                Renderer.Singleton.EndRendering();
            }

            Renderer.Singleton.Present();
            
        }
    }
}
