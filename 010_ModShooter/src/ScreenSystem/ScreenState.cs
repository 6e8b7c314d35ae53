namespace ModShooter.ScreenSystem
{
    /// <summary>
    /// Represents the different possible states of a GameScreen
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// When the screen appears and transitions on
        /// </summary>
        TransitionOn,
        /// <summary>
        /// When the screen is active and visible
        /// </summary>
        Active,
        /// <summary>
        /// When the screen disappears and transitions off
        /// </summary>
        TransitionOff,
        /// <summary>
        /// When the screen is offscreen
        /// </summary>
        Hidden,
    }
}
