using System;
using Engine.SceneGraph;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Engine.Util
{
    // A controller that controls the rotation of a spartial
    public class RotationController
    {
        // Time delay between rotations.
        public float Delay { get; set; }
        // The step size for a rotation.
        public float StepSize { get; set; }
        // Wheter or not rotations should be printed.
        public bool PrintStats { get; set; }

        // Time of last check.
        private float _oldTime;
        // The current rotation.
        private Vector3 _currentRot;

        // Constructor with initial (s) rotation.
        public RotationController(Spatial spatial, Vector3 initialRotation)
            : this(spatial)
        {
            _currentRot = initialRotation;
        }

        // Constructor assignging default values.
        public RotationController(Spatial spatial)
        {
            Delay = 0.05f;
            StepSize = 0.1f;
            PrintStats = false;
            // Same throttling as TranslationController: the first update always passes, and held
            // keys repeat every Delay seconds.
            _oldTime = float.MinValue;
            _currentRot = new Vector3(0);
            spatial.OnUpdate += Spatial_OnUpdate;
        }

        // Event handler for updates on the (s).
        private void Spatial_OnUpdate(Spatial sender, float totalTime)
        {
            if (totalTime < _oldTime + Delay)
            {
                sender.Local.Rotation = _currentRot;
                return;
            }
            _oldTime = totalTime;
            foreach (var key in Keyboard.GetState().GetPressedKeys())
            {
                switch (key)
                {
                // Only yaw is controlled; S resets it to zero, and a key handled later in the same
                // pass can still change it after that reset.
                case Keys.A: _currentRot.Y -= StepSize; break;
                case Keys.D: _currentRot.Y += StepSize; break;
                case Keys.S: _currentRot.Y = 0; break;
                }
            }

            sender.Local.Rotation = _currentRot;

            if (PrintStats)
            {
                Console.WriteLine(_currentRot);
            }
        }
    }
}
