/*
 * Loads the board, stone and cursor models and creates physics objects for them on demand. Each
 * object is registered both with the game's component list and with a private list, so clear() can
 * later remove, disable and dispose all of them. Grid cells (yoko, tate, takasa) become world
 * positions by subtracting 1.5 on the horizontal axes and 3 on the vertical axis (2 for the
 * cursor), which centers cells 0..3 on the origin. Models are loaded in LoadContent, so the create
 * methods pass null models if they run before it. The numbered overloads keep stones in an array
 * so the irokae methods can recolor them later.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using _3D4moku.PhysicObjects;
using JigLibX.Physics;
namespace _3D4moku
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class StageCreate : Microsoft.Xna.Framework.DrawableGameComponent
    {
        ContentManager content;
        readonly List<PhysicObject>
            items = new List<PhysicObject>();
        PhysicsSystem physics;
        Game game;
        /// <summary>
        /// A running total of game time, advanced by Update each frame.
        /// </summary>
        TimeSpan elapsedTime = TimeSpan.Zero;
        /// <summary>
        /// The back-buffer size, refreshed whenever GraphicsDevice_DeviceReset runs.
        /// </summary>
        int bbWidth, bbHeight;
        Model boxModel = null;
        Model sphereModel = null;
        Model suiModel = null;
        PhysicObject goban = null;
        PhysicObject goishi_kuro = null;
        PhysicObject cursor = null;
        /// <summary>
        /// Stones created by the numbered overloads. A number outside 0..63 throws
        /// IndexOutOfRangeException.
        /// </summary>
        PhysicObject[] goishi = new PhysicObject[64]; 
        public StageCreate(Game game, PhysicsSystem physics)
            : base(game)
        {
            this.game = game;
            content = new ContentManager(game.Services);
            this.physics = physics;
        }

        private void GraphicsDevice_DeviceReset(object sender,
            EventArgs e)
        {
            bbWidth = GraphicsDevice.PresentationParameters.BackBufferWidth;
            bbHeight = GraphicsDevice.PresentationParameters.BackBufferHeight;
        }

        /// <summary>
        /// Loads the models used for the board, the stones and the cursor.
        /// </summary>
        protected override void LoadContent()
        {
            // The handler ignores its arguments, so calling it with nulls records the back-buffer
            // size once at load time.
            GraphicsDevice_DeviceReset(null, null);

            boxModel = content.Load<Model>("Content/goban");
            sphereModel = content.Load<Model>("Content/sphere");
            suiModel = content.Load<Model>("Content/cursor");

        }
        /// <summary>
        /// Unloads the content loaded by this component.
        /// </summary>
        protected override void UnloadContent()
        {
            // Unloading this component's own ContentManager releases the three models.
            content.Unload();
        }
        private void Add(PhysicObject item)
        {
            // The component list gives the object its own Update and Draw calls, and the items
            // list is what lets clear() find it again.
            game.Components.Add(item);
            items.Add(item);
        }
        public void clear()
        {
            // Each object is taken out of the game, has its physics body disabled and is then
            // disposed. The list is emptied only after the loop, so it never changes during
            // enumeration.
            foreach (PhysicObject obj in items)
            {
                game.Components.Remove(obj);
                obj.PhysicsBody.DisableBody();
                obj.Dispose();
            }
            // Only items is emptied; the goishi slots and the goban, goishi_kuro and cursor fields
            // keep their references.
            items.Clear();
        }
        public void creategoban() {
            Vector3 sideLengths = new Vector3(4f, 0.5f, 4f);
            goban = new BoxObject(game, boxModel, sideLengths,
           Matrix.Identity,new Vector3(0f, -3.75f, 0f),1f);
            // Immovable keeps the board fixed, so stones falling onto it cannot push it.
            goban.PhysicsBody.Immovable = true;
            Add(goban);
        }

        public void createkurogoishi(int yoko,int tate,int takasa){
            float a = (float)yoko;
            float b = (float)tate;
            float c = (float)takasa;
            // Example: yoko 0, tate 3, takasa 0 gives (-1.5, -3, 1.5); cells 0..3 span -1.5..1.5
            // on X and Z.
            Vector3 pos = new Vector3(a-1.5f,c-3f,b-1.5f);
            Vector3 col = Vector3.Zero;
            // A black stone is a sphere with radius 0.5 and a zero color. goishi_kuro holds only
            // the latest unnumbered stone, whichever its color.
            goishi_kuro = new SphereObject(game, sphereModel, 0.5f, Matrix.CreateRotationX(0.5f),pos,col);
            // A movable body lets the physics system drop the stone under gravity.
            goishi_kuro.PhysicsBody.Immovable = false;
            Add(goishi_kuro);
            
        }
        public void createkurogoishi(int yoko, int tate, int takasa, int number)
        {
            float a = (float)yoko;
            float b = (float)tate;
            float c = (float)takasa;
            Vector3 pos = new Vector3(a - 1.5f, c - 3f, b - 1.5f);
            Vector3 col = Vector3.Zero;
            // Reusing a number replaces the reference here, but the earlier stone stays in items
            // and in the game.
            goishi[number] = new SphereObject(game, sphereModel, 0.5f, Matrix.CreateRotationX(0.5f), pos, col);
            goishi[number].PhysicsBody.Immovable = false;
            Add(goishi[number]);
        }
        public void createshirogoishi(int yoko, int tate, int takasa){
            float a = (float)yoko;
            float b = (float)tate;
            float c = (float)takasa;
            Vector3 pos = new Vector3(a - 1.5f, c - 3f, b - 1.5f);
            Vector3 col = new Vector3(1f,1f,1f);
            goishi_kuro = new SphereObject(game, sphereModel, 0.5f, Matrix.CreateRotationX(0.5f), pos, col);
            goishi_kuro.PhysicsBody.Immovable = false;
            Add(goishi_kuro);
        }
        public void createshirogoishi(int yoko, int tate, int takasa, int number)
        {
            float a = (float)yoko;
            float b = (float)tate;
            float c = (float)takasa;
            Vector3 pos = new Vector3(a - 1.5f, c - 3f, b - 1.5f);
            Vector3 col = new Vector3(1f, 1f, 1f);
            goishi[number] = new SphereObject(game, sphereModel, 0.5f, Matrix.CreateRotationX(0.5f), pos, col);
            goishi[number].PhysicsBody.Immovable = false;
            Add(goishi[number]);
        }
        public void createcursor() {
            Matrix matrix = Matrix.CreateRotationX(MathHelper.ToRadians(180));
            // A red cursor, flipped 180° about X, starts at the world position of cell (0, 0, 0)
            // with the cursor's height offset of 2.
            cursor = new BoxObject(game, suiModel, new Vector3(1f, 1f, 1f),matrix, new Vector3(-1.5f,-2f,-1.5f), 1f, new Vector3(1f, 0f, 0f));
            cursor.PhysicsBody.Immovable = true;
            Add(cursor);
        }
        public void movecursor(int yoko,int tate,int takasa)
        {
            float a = (float)yoko;
            float b = (float)tate;
            float c = (float)takasa;
            // MoveTo with Matrix.Identity replaces the 180° flip given at creation. The offset of
            // -2 instead of -3 puts the cursor one unit above a stone in the same cell. A cursor
            // must exist first, or this throws NullReferenceException.
            cursor.PhysicsBody.MoveTo(new Vector3(a-1.5f,c-2f,b-1.5f),Matrix.Identity);
        }
        public void createcursorshiro()
        {
            Matrix matrix = Matrix.CreateRotationX(MathHelper.ToRadians(180));
            // This white cursor starts at (0, 2, 0), off the grid, until movecursor places it.
            // Each create method overwrites the cursor field, and the earlier cursor stays in
            // items and in the game.
            cursor = new BoxObject(game, suiModel, new Vector3(1f, 1f, 1f), matrix, new Vector3(0f, 2f, 0f), 1f, new Vector3(1f, 1f, 1f));
            cursor.PhysicsBody.Immovable = true;
            Add(cursor);
        }
        public void createcursorkuro()
        {
            Matrix matrix = Matrix.CreateRotationX(MathHelper.ToRadians(180));
            cursor = new BoxObject(game, suiModel, new Vector3(1f, 1f, 1f), matrix, new Vector3(0f, 2f, 0f), 1f, new Vector3(0f, 0f, 0f));
            cursor.PhysicsBody.Immovable = true;
            Add(cursor);
        }
        public void irokae_kuro(int number) {
            // The null check skips empty slots, but a number outside 0..63 still throws.
            if (goishi[number] != null)
            {
                goishi[number].color = new Vector3(0.5f, 0f, 0f);
            }
        }
        public void irokae_shiro(int number) {
            if (goishi[number] != null)
            {
                goishi[number].color = new Vector3(0.5f, 0.5f, 1f);
            }
        }
        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime;
        }
    }
}
