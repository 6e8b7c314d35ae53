using System;
using Engine.SceneGraph;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Engine.Util
{
    // A controller that controls the translatoin of a spartial
    public class TranslationController
    {
        // Time delay between translations.
        public float Delay { get; set; }
        // The step size for a translation.
        public int Translation { get; set; }
        // Wheter or not Translations should be printed.
        public bool PrintStats { get; set; }

        // Time of last check.
        private float _oldTime;
        // The current translation.
        private Vector3 _currentTrans;

        // Constructor with initial (s) position.
        public TranslationController(Spatial spatial, Vector3 initialPos)
            : this(spatial)
        {
            _currentTrans = initialPos;
        }

        // Constructor assignging default values.
        public TranslationController(Spatial spatial)
        {
            Delay = 0.05f;
            Translation = 2;
            PrintStats = false;
            // MinValue makes the first update always pass the delay check.
            _oldTime = float.MinValue;
            _currentTrans = new Vector3(0);
            spatial.OnUpdate += Spatial_OnUpdate;
        }

        // Event handler for updates on the (s).
        private void Spatial_OnUpdate(Spatial sender, float totalTime)
        {
            // Between steps the stored translation is still written back, since Local is reset
            // to identity every frame.
            if (totalTime < _oldTime + Delay)
            {
                sender.Local.Translation = _currentTrans;
                return;
            }
            _oldTime = totalTime;
            // Every held key moves one step per Delay interval. With the defaults that is 2 units
            // every 0.05s, about 40 units per second; opposite keys cancel out.
            foreach (var key in Keyboard.GetState().GetPressedKeys())
            {
                switch (key)
                {
                // Up moves toward -Z.
                case Keys.Up: _currentTrans.Z -= Translation; break;
                case Keys.Down: _currentTrans.Z += Translation; break;
                case Keys.Left: _currentTrans.X -= Translation; break;
                case Keys.Right: _currentTrans.X += Translation; break;
                case Keys.PageUp: _currentTrans.Y += Translation; break;
                case Keys.PageDown: _currentTrans.Y -= Translation; break;
                }
            }

            sender.Local.Translation = _currentTrans;

            if (PrintStats)
            {
                Console.WriteLine(_currentTrans);
            }
        }
    }
}
