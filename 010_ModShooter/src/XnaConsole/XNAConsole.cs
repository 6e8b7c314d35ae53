#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using IronPython.Hosting;
#endregion

namespace XnaConsole
{
    /// <summary>
    /// Called when text is entered into console
    /// </summary>
    /// <param name="str">Entered text</param>
    public delegate void InputHandler(String str);
}
