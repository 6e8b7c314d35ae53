using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ModShooter.GameSystem
{
  public struct Triangle
  {
    public Triangle(Vector3 PointA, Vector3 PointB, Vector3 PointC)
    {
      A = PointA;
      B = PointB;
      C = PointC;
    }
    public Vector3 A;
    public Vector3 B;
    public Vector3 C;

    /// <summary>
    /// Cross product of the edges B - A and C - A. It is not normalized.
    /// </summary>
    public Vector3 Normal
    {
      get
      {
        return Vector3.Cross(B - A, C - A);
      }
    }
  }
}
