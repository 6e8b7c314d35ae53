namespace Engine.Input {
    /// <summary>
    /// The namespace the scenes import. Keyboard and mouse reach the scenes through the
    /// controllers in Engine.Util (TranslationController, RotationController, MouseController),
    /// so nothing else lives here yet.
    /// </summary>
    public static class InputNamespace {
    }
}
