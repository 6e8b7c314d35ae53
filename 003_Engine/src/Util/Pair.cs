namespace Engine.Util {
  /// <summary>
  /// Two values kept together, as the effect renderers queue an effect with its renderable.
  /// </summary>
  public class Pair<T, U> {
    public T First { get; set; }
    public U Second { get; set; }

    public Pair(T first, U second) {
      First = first;
      Second = second;
    }
  }
}
