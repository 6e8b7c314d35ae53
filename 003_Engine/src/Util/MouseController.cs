/*
 * Turns mouse drags into rotation for one Spatial. The constructor hooks its OnUpdate event, and
 * each update reads the mouse, compares it with the previous state and writes the accumulated
 * rotation to the spatial's Local transform. Only one button is handled per frame: right takes
 * precedence over middle, then left.
 */
using Engine.SceneGraph;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Engine.Util
{
    public class MouseController
    {
        #region Constants
        const float DOLLY_MIN = -10.0f;
        const float DOLLY_MAX = 0.0f;
        const float SIZE = 2.0f;
        const float SPEED_DOLLYING = 0.02f;
        const float SPEED_ROTATING = 0.01f;
        const float SPEED_TRACKING = 0.01f;
        #endregion

        #region Fields
        MouseState _prevMouseState;
        MouseState _currentMouseState;
        Vector3 _postion;
        Vector3 _rotation;
        #endregion

        #region Ctor default
        public MouseController(Spatial spatial)
        {
            // Taking a state here means the first update measures movement since construction.
            _currentMouseState = Mouse.GetState();
            _postion = new Vector3();
            _rotation = new Vector3();
            spatial.OnUpdate += Spatial_OnUpdate;
        }
        #endregion

        #region Event listeners
        private void Spatial_OnUpdate(Spatial sender, float totalTime)
        {
            ProcessMouse();
            sender.Local.Rotation = _rotation;
        }
        #endregion

        #region Privates
        private void ProcessMouse()
        {
            _prevMouseState = _currentMouseState;
            _currentMouseState = Mouse.GetState();

            var dX = 0f;
            var dY = 0f;
            var dZ = 0f;

            if (_currentMouseState.RightButton == ButtonState.Pressed)
            {
                dX = _currentMouseState.X - _prevMouseState.X;

                dX *= SPEED_ROTATING;

                // Y is subtracted the other way round so that moving the mouse up gives a positive
                // value.
                dY = _prevMouseState.Y - _currentMouseState.Y;

                dY *= SPEED_ROTATING;

                _postion += Vector3.UnitX * dX;
                _postion += Vector3.UnitY * dY;
            }
            else if (_currentMouseState.MiddleButton == ButtonState.Pressed)
            {
                dZ = _currentMouseState.Y - _prevMouseState.Y;

                dZ *= SPEED_DOLLYING;

                _postion.Z += dZ;
                // Dolly depth is clamped to the range -10 to 0; for example, from -0.1 a 10-pixel
                // drag down adds 0.2, giving 0.1, which is clamped to 0.
                if (_postion.Z > DOLLY_MAX)
                {
                    _postion.Z = DOLLY_MAX;
                }
                if (_postion.Z < DOLLY_MIN)
                {
                    _postion.Z = DOLLY_MIN;
                }
            }
            else if (_currentMouseState.LeftButton == ButtonState.Pressed)
            {
                dX = _currentMouseState.X - _prevMouseState.X;
                dX *= SPEED_TRACKING;
                dY = _currentMouseState.Y - _prevMouseState.Y;
                dY *= SPEED_TRACKING;

                // Vertical drag changes X rotation and horizontal drag changes Y; a 50-pixel drag
                // to the right adds 0.5 to Y.
                _rotation.X += dY;
                _rotation.Y += dX;
            }
        }
        #endregion
    }
}
