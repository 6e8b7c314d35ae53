/*
 * Declares a contract for values that are updated from the total time, plus the playback
 * behaviours and interpolation modes an animation can choose from.
 */
namespace Engine.Anim
{
  public interface IController<T>
  {
    T Update(float totalTime);
  }

  #region Behaviour
  public enum Behaviour
  {
    Constant,
    Reset,
    Repeat,
    Oscillate,
    Cycle
  }
  #endregion

  #region Interpolation
  public enum Interpolation
  {
    Stepped,
    Linear,
    CatmullRom,
    PowerIn
  }
  #endregion
}
