/*
 * Static helpers that dispose groups of objects or a single reference, build a pair, and swap two
 * variables.
 */
namespace Engine.Util {
  public static class Prelude {
    public static void Dispose<T>(params System.Collections.Generic.IEnumerable<T>[] disposables) where T : class, System.IDisposable {
      foreach(var e in disposables){
        foreach(var d in e){
          // A null is skipped, so later items and later groups are still disposed.
          if(d == null) continue;
          d.Dispose();
        }
      }
    }

    public static void Dispose<T>(ref T disposable) where T :  class, System.IDisposable {
      if(disposable == null) return;
      disposable.Dispose();
      // Clearing the caller's variable through ref means a repeated call stops at the null check
      // instead of disposing the same object twice.
      disposable = null;
    }

    public static Pair<T, U> Pair<T, U>(T first, U second) { return new Pair<T, U>(first, second); }

    public static void Swap<T>(ref T t1, ref T t2) {
      var t = t1;
      t1 = t2;
      t2 = t;
    }
  }
}
