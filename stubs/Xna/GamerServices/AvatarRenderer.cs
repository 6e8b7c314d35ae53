// Stand-in for XNA 3.1's AvatarRenderer: keeps its matrices; Draw puts "model Avatar" in the screen
// record (nothing is rendered and no avatar service is needed).
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class AvatarRenderer
    {
        /// <summary>The bones of an avatar skeleton.</summary>
        public const int BoneCount = 71;

        public AvatarRenderer(AvatarDescription avatarDescription)
        {
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }

        public void Draw(IList<Matrix> bones, AvatarExpression expression)
        {
            ScreenRecord.Add("model Avatar");
        }
    }
}
