/*
 * Plays a sequence of interpolators back to back as one timeline. Add keys each interpolator by
 * the sum of the LastTime values of those added before it, so every key is a start time. Update
 * asks FindKeyIndex for the segment whose start is at or before the given time, then passes that
 * segment the time relative to its start. FindKeyIndex keeps the last index it found in _hint.
 * Load builds the sequence from a text file split at "newpath" lines, and Paths wraps this for
 * Vector3.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Engine.Anim {
	public class Path<T> : IController<T> {
        private SortedList<float, Interpolator<T>> _interpolators = new SortedList<float, Interpolator<T>>();
        private float _lastTime;
        public int Count { get { return _interpolators.Count; } }
        public IList<float> Times { get { return _interpolators.Keys; } }
        private int _hint;
    
        public void Add(Interpolator<T> ip) {
            // An interpolator with LastTime 0 makes the next Add reuse the same key, and
            // SortedList.Add throws on a duplicate key.
            _interpolators.Add(_lastTime, ip);
            _lastTime += ip.LastTime;
        }

        /// <summary>
        /// Example: with keys 0 and 2, the time 3.5 hits the upper clamp and gives 1, and the time
        /// 1 gives 0 because 0 &lt;= 1 &lt; 2. Times before the first key give 0. At least one
        /// interpolator must exist, or Times[0] throws.
        /// </summary>
        public int FindKeyIndex(float totalTime) {
            int keyCount = Count - 1;
            if (_hint < 0 || _hint > keyCount) _hint = 0;

            if (totalTime <= Times[0]) return 0;
            if (totalTime >= Times[keyCount]) return keyCount;

            //start at the hint, and search toward the end
            for (int i = _hint; i < keyCount; i++) {
                if (Times[i] <= totalTime && totalTime < Times[i + 1]) {
                    _hint = i;
                    return i;
                }
            }
            for (int i = 0; i < _hint; i++) {
                if (Times[i] <= totalTime && totalTime < Times[i + 1]) {
                    _hint = i;
                    return i;
                }
            }
            _hint = 0;
            return 0;
        }

        public T Update(float totalTime) {
            int count = Count - 1;
            // count is 0 when exactly one interpolator exists, and that one gets the absolute time
            // unchanged. With keys 0 and 2, the time 3.5 reaches the second interpolator as 1.5.
            if (count == 0) return _interpolators.Values[count].Update(totalTime);

            //find the interpolator for this point:
            int keyIndex = FindKeyIndex(totalTime);

            //get the time for the this interpolator (relative):
            float t = totalTime - Times[keyIndex];

            //update
            return _interpolators.Values[keyIndex].Update(t);
        }

        public void Load(string filename, Func<Interpolator<T>> ipCreator) {
			using (StreamReader rdr = new StreamReader(filename)) {
            StringBuilder buffer = new StringBuilder();

            string line = null;
            while ((line = rdr.ReadLine()) != null) {
                line = line.Trim();
                if (line.Length == 0) continue; //skip empty lines
                if (line.StartsWith(";")) continue; //skip comments
                // A newpath line flushes the lines gathered so far into a new interpolator. A
                // newpath on the first non-comment line therefore loads an interpolator from an
                // empty buffer.
                if (line.StartsWith("newpath")) {
                    AddInterpolator(buffer, ipCreator);
                    buffer = new StringBuilder();
                }
                else
                    buffer.AppendLine(line);
            }
            AddInterpolator(buffer, ipCreator);
			}
        }

        private void AddInterpolator(StringBuilder buffer, Func<Interpolator<T>> ipCreator) {
            Interpolator<T> ip = ipCreator.Invoke();
            ip.load(new StringReader(buffer.ToString()));
            Add(ip);
        }
    }

    public static class Paths {
        public static Path<Vector3> LoadVector3(string filename) {
            Path<Vector3> path = new Path<Vector3>();
            path.Load(filename, Interpolators.CreateVector3Interpolator);
            return path;
        }
    }
}
