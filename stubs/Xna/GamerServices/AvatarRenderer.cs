// Stand-in for XNA 3.1's AvatarRenderer: keeps its matrices; Draw puts "model Avatar" in the screen
// record (nothing is rendered and no avatar service is needed).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class AvatarRenderer : IDisposable
    {
        /// <summary>The bones of an avatar skeleton.</summary>
        public const int BoneCount = 71;

        public AvatarRenderer(AvatarDescription avatarDescription)
        {
            if (avatarDescription == null) throw new ArgumentNullException("avatarDescription");
            World = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public bool IsLoaded
        {
            get { return true; }
        }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
            if (bones == null) throw new ArgumentNullException("bones");
            ScreenRecord.Add("model Avatar");
        }

        public void Dispose()
        {
        }
    }
}
