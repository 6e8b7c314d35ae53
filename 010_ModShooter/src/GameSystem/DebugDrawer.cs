#region Using Statements
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace ModShooter.GameSystem
{
    /// <summary>
    /// This class is used to draw 3D shapes (i.e. connected 2D lines)
    /// do not use this to draw your 3D models or other graphics primitives
    /// in your game, this is a debugging tool!
    /// </summary>
    public class DebugDrawer : DrawableGameComponent
    {
        #region Fields and Properties

        /// <summary>
        /// basic effect for doing lighting etc.
        /// </summary>
        BasicEffect basicEffect;

        /// <summary>
        /// vertex declaration for the position-colour line vertices
        /// </summary>
        VertexDeclaration vertexDeclaration;

        /// <summary>
        /// this holds the vertices of the shape to be stored
        /// </summary>
        List<VertexPositionColor> vertexData;

        /// <summary>
        /// Reference to the GameManager that owns this gameobject
        /// </summary>
        private GameManager GameManager;
        #endregion

        #region Constructor and Initialization

        /// <summary>
        /// Constructor must have a Game as parameter to the base constructor
        /// </summary>
        /// <param name="gameManager"></param>
        public DebugDrawer(GameManager gameManager)
            : base(gameManager.Game)
        {
            GameManager = gameManager;
            vertexData = new List<VertexPositionColor>();
        }

        /// <summary>
        /// Load the content for the DebugDrawer
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();
        }

        /// <summary>
        /// Called once when initializing the component
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // these lines are important! DON'T TOUCH THESE!
            basicEffect = new BasicEffect(this.GraphicsDevice, null);
            // The vertex declaration is created once here and set on the device again in each Draw,
            // so other drawing that changes the device declaration does not affect these line vertices.
            vertexDeclaration = new VertexDeclaration(this.GraphicsDevice, VertexPositionColor.VertexElements);
        }

        #endregion

        /// <summary>
        /// Called each time you should draw the DebugDrawer
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Draw(GameTime gameTime)
        {
            // only draw if we need to!
            if (vertexData.Count == 0 || !this.Enabled)
                return;

            // setup basic effect for drawing 
            // you may want to change this
            basicEffect.AmbientLightColor = Vector3.One;
            // View and projection are read from the scene camera every frame, so the lines follow
            // camera movement; SceneManager and its Camera must exist before the first Draw with
            // buffered vertices.
            basicEffect.View = GameManager.SceneManager.Camera.ViewMatrix;
            basicEffect.Projection = GameManager.SceneManager.Camera.ProjectionMatrix;
            basicEffect.VertexColorEnabled = true;
            GraphicsDevice.VertexDeclaration = vertexDeclaration;
            // Begin and End enclose all passes; each pass also needs its own Begin and End around
            // the draw call.
            basicEffect.Begin();
            // begin the basic effect
            foreach (EffectPass pass in basicEffect.CurrentTechnique.Passes)
            {
                pass.Begin(); // begin each pass
                // draw the user primitive
                GraphicsDevice.DrawUserPrimitives(PrimitiveType.LineStrip, vertexData.ToArray(), 0, vertexData.Count - 1);
                pass.End(); // stop each pass
            }
            basicEffect.End();
            // remove all verterx data
            vertexData.Clear();

            // Vertices are buffered per frame and cleared after drawing, so callers must resubmit
            // shapes every frame.
            base.Draw(gameTime);
        }

        #region "Drawing Shapes"

        /// <summary>
        /// Call this to draw a connected 3D shape
        /// </summary>
        /// <param name="shape"></param>
        public void DrawShape(List<Vector3> shape, Color color)
        {
            // make a 3 point connection to disconnect existing line
            if (vertexData.Count > 0)
            {
                // shape[0] is read right after this, so an empty shape throws here once the buffer
                // already holds vertices.
                Vector3 lastPoint = vertexData[vertexData.Count - 1].Position;
                // A zero-alpha copy of the previous end point plus a zero-alpha copy of the new
                // start make the joining segment carry a fully transparent colour in the shared
                // strip, instead of a coloured line between two shapes.
                vertexData.Add(new VertexPositionColor(lastPoint, new Color(0, 0, 0, 0)));
                vertexData.Add(new VertexPositionColor(shape[0], new Color(0, 0, 0, 0)));
            }

            foreach (Vector3 v in shape)
                vertexData.Add(new VertexPositionColor(v, color));
        }

        /// <summary>
        /// Call this to draw a connected 3D shape, wtih the option to automatically close the shape
        /// </summary>
        /// <param name="shape"></param>
        public void DrawShape(List<Vector3> shape, Color color, bool closed)
        {
            // The closed flag is never read: both overloads always append the first point again,
            // giving a strip like A,B,C,A.
            DrawShape(shape, color);

            // loops back to start of the shape to close it, but doesn't draw a line from
            // one line endpoint to another
            Vector3 v = shape[0];
            vertexData.Add(new VertexPositionColor(v, color));
        }


        /// <summary>
        /// Call this to draw a connected 3D shape
        /// </summary>
        /// <param name="shape"></param>
        public void DrawShape(List<VertexPositionColor> shape)
        {
            // make a 3 point connection to disconnect existing line
            if (vertexData.Count > 0)
            {
                Vector3 lastPoint = vertexData[vertexData.Count - 1].Position;
                vertexData.Add(new VertexPositionColor(lastPoint, new Color(0, 0, 0, 0)));
                vertexData.Add(new VertexPositionColor(shape[0].Position, new Color(0, 0, 0, 0)));
            }

            foreach (VertexPositionColor v in shape)
                vertexData.Add(v);
        }


        /// <summary>
        /// Call this to draw a connected 3D shape
        /// </summary>
        /// <param name="shape"></param>
        public void DrawShape(VertexPositionColor[] shape)
        {
            // make a 3 point connection to disconnect existing line
            if (vertexData.Count > 0)
            {
                Vector3 lastPoint = vertexData[vertexData.Count - 1].Position;
                vertexData.Add(new VertexPositionColor(lastPoint, new Color(0, 0, 0, 0)));
                vertexData.Add(new VertexPositionColor(shape[0].Position, new Color(0, 0, 0, 0)));
            }

            foreach (VertexPositionColor v in shape)
                vertexData.Add(v);
        }



        /// <summary>
        /// Call this to draw a connected 3D shape, wtih the option to automatically close the shape
        /// </summary>
        /// <param name="shape"></param>
        public void DrawShape(List<VertexPositionColor> shape, bool closed)
        {
            DrawShape(shape);

            // loops back to start of the shape to close it, but doesn't draw a line from
            // one line endpoint to another
            VertexPositionColor v = shape[0];
            vertexData.Add(v);
        }

        #endregion



    }
}
