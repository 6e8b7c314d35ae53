// Stand-in for xWinFormsLib's MessageBox (see README.md, "The stand-ins (stubs/)"): a form with a message and an OK
// button that closes it.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace xWinFormsLib
{
    public class MessageBox : Form
    {
        public enum Type { OK }

        static int count;

        public MessageBox(Vector2 size, string title, string message, Type type)
            : base("messageBox" + (++count), title, size, Vector2.Zero, BorderStyle.Flat)
        {
            Controls.Add(new Label("message", new Vector2(10, 30), message));
            Button ok = new Button("ok", new Vector2(size.X / 2 - 15, size.Y - 30), "OK", Color.White, Color.Black);
            ok.OnRelease += delegate(object sender, EventArgs e) { Close(); };
            Controls.Add(ok);
        }
    }
}
