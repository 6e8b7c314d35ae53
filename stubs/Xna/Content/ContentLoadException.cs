// Stand-in for the XNA Framework 3.1 ContentLoadException.
using System;

namespace Microsoft.Xna.Framework.Content
{
    [Serializable]
    public class ContentLoadException : Exception
    {
        public ContentLoadException() { }
        public ContentLoadException(string message) : base(message) { }
    }
}
