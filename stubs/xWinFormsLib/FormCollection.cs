// Stand-in for xWinFormsLib's FormCollection (see README.md, "The stand-ins (stubs/)"): keeps the open forms, hands the
// scripted mouse's clicks to the topmost form under the cursor, and draws the forms' text through
// SpriteBatch so it reaches the screen record.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace xWinFormsLib
{
    public class FormCollection : IDisposable
    {
        /// <summary>The open forms, the last one on top.</summary>
        static readonly List<Form> forms = new List<Form>();

        public static bool IsCursorVisible { get; set; }

        /// <summary>How many forms are open.</summary>
        public static int Count { get { return forms.Count; } }

        readonly GraphicsDevice graphicsDevice;
        readonly ContentManager content;
        readonly SpriteBatch spriteBatch;
        readonly SpriteFont font;
        MouseState lastMouseState;

        public FormCollection(GameWindow window, IServiceProvider services, ref GraphicsDeviceManager graphics)
        {
            graphicsDevice = graphics.GraphicsDevice;
            content = new ContentManager(services);
            font = content.Load<SpriteFont>("xWinFormsLib/Font");
            spriteBatch = new SpriteBatch(graphicsDevice);
            lastMouseState = Mouse.GetState();
        }

        /// <summary>Opens the form on top; a message box is centred on the screen.</summary>
        public void Add(Form form)
        {
            if (form is MessageBox)
                form.Position = new Vector2((graphicsDevice.Viewport.Width - form.Width) / 2, (graphicsDevice.Viewport.Height - form.Height) / 2);
            form.Font = font;
            forms.Add(form);
        }

        /// <summary>The open form of that name.</summary>
        public Form this[string name]
        {
            get { return forms.Find(f => f.Name == name); }
        }

        internal static void Close(Form form)
        {
            forms.Remove(form);
        }

        /// <summary>A press or release of the left button goes to the topmost visible form under the cursor.</summary>
        public void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool pressed = mouse.LeftButton == ButtonState.Pressed && lastMouseState.LeftButton == ButtonState.Released;
            bool released = mouse.LeftButton == ButtonState.Released && lastMouseState.LeftButton == ButtonState.Pressed;
            lastMouseState = mouse;
            if (!pressed && !released)
                return;
            for (int i = forms.Count - 1; i >= 0; i--)
            {
                Form form = forms[i];
                if (form.Visible && form.Contains(mouse.X, mouse.Y))
                {
                    form.Click(mouse.X, mouse.Y, pressed);
                    return;
                }
            }
        }

        /// <summary>The library draws its forms into render targets here; the stand-in draws in Draw only.</summary>
        public void Render()
        {
        }

        public void Draw()
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            foreach (Form form in forms.ToArray())
            {
                if (form.Visible)
                    form.Draw(spriteBatch);
            }
            spriteBatch.End();
        }

        /// <summary>Closes every form.</summary>
        public void Dispose()
        {
            forms.Clear();
            content.Unload();
        }
    }
}
