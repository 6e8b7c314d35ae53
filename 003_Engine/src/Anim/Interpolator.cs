/*
 * Stores keyframes sorted by time and samples a value of type T at any time, using delegates
 * supplied at construction for linear and Catmull-Rom blending. Update first maps the requested
 * time into the key range with GetNormalizedTime, according to StartBehaviour or EndBehaviour. It
 * then locates the surrounding segment with FindKeyIndex and blends that segment's keys by the
 * current Interpolation mode. FindKeyIndex keeps the last found segment between calls, so sampling
 * with steadily increasing times finds its segment quickly. Keys can be added in code or read from
 * a text file through load, which can also set the multiplier, mode and behaviours.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Engine.Anim
{
    public class Interpolator<T>
        : IController<T>
    {
        /// <summary>
        /// Keys are time stamps already scaled by Multiplier, kept ascending by SortedList; adding
        /// a second key at the same scaled time throws instead of replacing the first.
        /// </summary>
        private readonly SortedList<float, T> _frames = new SortedList<float, T>();

        private readonly LinearInterpolator _linearInterpolator;
        private readonly CatmullRomInterpolator _catmullRomInterpolator;
        private Interpolation _interpolation;
        /// <summary>
        /// Builds a value from a space-split key line, where token 0 is the key time and the
        /// value's components follow it.
        /// </summary>
        private Func<string[], T> _createFromArray;
        

        public delegate T LinearInterpolator(T value1, T value2, float amount);
        public delegate T CatmullRomInterpolator(T value1, T tangent1, T value2, T tangent2, float amount);

        public int Count
        {
            get { return _frames.Count; }
        }

        public IList<float> Times
        {
            get { return _frames.Keys; }
        }

        public IList<T> Values
        {
            get { return _frames.Values; }
        }

        public float TotalTime
        {
            get
            {
                if (Count <= 0)
                    return 0;
                // Span between first and last key, not from zero: keys at 2 and 5 give 3.
                return Times[Count - 1] - Times[0];
            }
        }

        public float LastTime
        {
            get
            {
                if (Count <= 0)
                    return 0;
                return Times[Count - 1];
            }
        }

        public Behaviour StartBehaviour { get; set; }
        public Behaviour EndBehaviour { get; set; }



        /// <summary>
        /// Applied to key times as they are added, so it affects only keys added after it is set;
        /// changing it later does not move existing keys.
        /// </summary>
        public float Multiplier = 1.0f;


        public Interpolation Interpolation
        {
            get { return _interpolation; }
            set
            {
                // An interpolator built without a Catmull-Rom delegate refuses that mode here, so
                // the failure shows on assignment rather than inside Update.
                if(value == Interpolation.CatmullRom && _catmullRomInterpolator == null)
                    throw new InvalidOperationException("hermite interpolator not set");
                _interpolation = value;
            }
        }

        protected internal Interpolator(LinearInterpolator linearInterpolator, Func<string[], T> fromArray)
        {
            _linearInterpolator = linearInterpolator;
            _createFromArray = fromArray;
        }

        protected internal Interpolator(LinearInterpolator linearInterpolator, CatmullRomInterpolator catmullRomInterpolator, Func<string[], T> fromArray)
        {
            _linearInterpolator = linearInterpolator;
            _catmullRomInterpolator = catmullRomInterpolator;
            _createFromArray = fromArray;
        }

        public Interpolator<T> Add(float keyTime, T keyValue)
        {
            // Multiplier 2 and keyTime 1.5 store the key at 3. Returns this so calls can be
            // chained.
            _frames.Add(keyTime * Multiplier, keyValue);
            return this;
        }

        /// <summary>
        /// Segment index found by the last FindKeyIndex call; the next search starts from it.
        /// </summary>
        private int hint = 0;

        /// <summary>
        /// Returns i with Times[i] &lt;= normalizedTime &lt; Times[i+1], or 0 or the last index for
        /// times at or past the ends. With keys at 0, 1 and 3, time 2 and hint 0, the scan fails at
        /// i=0, returns 1 and stores 1 as the hint.
        /// </summary>
        public int FindKeyIndex(float normalizedTime)
        {
            int last = Count - 1;

            // A hint that is no longer a valid index is reset to the start.
            if (hint < 0 || hint > last)
            {
                hint = 0;
            }

            if (normalizedTime <= Times[0])
                return 0;
            if (normalizedTime >= Times[last])
                return last;

            // Forward scan from the cached segment; it stops before last because each test reads
            // Times[i+1].
            for (int i = hint; i < last; i++)
            {
                if (Times[i] <= normalizedTime && normalizedTime < Times[i + 1])
                {
                    hint = i;
                    return i;
                }
            }

            // wrap around case is slow and should (hopefully) *never* happen
            // but checking it here allows us to avoid more expensive bounds checking in the common case
            for (int i = 0; i < hint; i++)
            {
                if (Times[i] <= normalizedTime && normalizedTime < Times[i + 1])
                {
                    hint = i;
                    return i;
                }
            }

            // Reached only when neither scan matches, for example with a NaN time, since NaN fails
            // every comparison.
            hint = 0;
            return 0;
        }

        /* 
         * Wraps the given time such that it is guaranteed to fall between the first and the last key times. 
         * If the behaviour specifies a repeating animation, the time will wrap around from the last key time 
         * to the first. Otherwise the given time will be clamped to the first or last key time.
         */
        public float GetNormalizedTime(float time)
        {
            // With a single key every time maps to that key's time.
            if (Count < 2)
            {
                // last key time = first time = normalized time;
                return Times[0];
            }

            float firstTime = Times[0];
            float lastTime = Times[Count - 1];

            var totalTime = lastTime - firstTime;

            // Only times before the first key use StartBehaviour; all others, including those
            // inside the range, go through EndBehaviour, whose cases leave times strictly inside
            // the range unchanged.
            if (time < firstTime)
            {
                switch (StartBehaviour)
                {
                    case Behaviour.Constant:
                        time = firstTime;
                        break;
                    case Behaviour.Reset:
                        // Reset sends an early time to the last key, mirroring the end case that
                        // sends a late time to the first key.
                        time = lastTime;
                        break;
                    case Behaviour.Repeat:
                    case Behaviour.Cycle:
                        // Counts back from the last key by the overshoot: keys 0..4 and time -3
                        // give 4 - 3 % 4 = 1. C# % keeps the dividend's sign, which is why the
                        // overshoot is made positive first.
                        time = lastTime - (firstTime - time) % totalTime;
                        break;
                    case Behaviour.Oscillate:
                        // Folds into a period of twice the span: keys 0..4 and time -6 give 6 % 8
                        // = 6, folded to 8 - 6 = 2.
                        time = (firstTime - time) % (2 * totalTime);
                        if (time >= totalTime)
                            time = 2 * totalTime - time;
                        time += firstTime;
                        break;
                }
            }
            else
            {
                switch (EndBehaviour)
                {
                    case Behaviour.Constant:
                        if (time >= lastTime) time = lastTime;
                        break;
                    case Behaviour.Reset:
                        if (time >= lastTime) time = firstTime;
                        break;
                    case Behaviour.Repeat:
                    case Behaviour.Cycle:
                        // Keys 0..4 and time 10 give 0 + 10 % 4 = 2; time 4 itself wraps to the
                        // first key.
                        time = firstTime + (time - firstTime) % totalTime;
                        break;
                    case Behaviour.Oscillate:
                        // Keys 0..4 and time 6 give 6 % 8 = 6, folded to 2, so past the end the
                        // time runs back from the last key toward the first.
                        time = (time - firstTime) % (2 * totalTime);
                        if (time >= totalTime)
                            time = 2 * totalTime - time;
                        time += firstTime;
                        break;
                }
            }

            // Catches any time a case above left outside the key range, such as a Behaviour value
            // with no case.
            if (time < firstTime)
                time = firstTime;
            else if (time > lastTime)
                time = lastTime;

            return time;
        }

        public T Update(float time)
        {
            // A single key is returned directly, without normalising the time.
            var last = Count - 1;
            if (last == 0)
            {
                return Values[last];
            }

            time = GetNormalizedTime(time);

            var i = FindKeyIndex(time);

            // The end checks return exact end keys, so past this point i indexes an interior
            // segment and i + 1 is always valid.
            if (time >= Times[last])
            {
                return Values[last];
            }
            if (time <= Times[0])
            {
                return Values[0];
            }
            switch (Interpolation)
            {
                // Stepped holds the earlier key's value until the next key time.
                case Interpolation.Stepped:
                    return Values[i];
                case Interpolation.Linear:
                    {
                        var delta = Times[i + 1] - Times[i];
                        // Fraction of the segment elapsed: keys at 1 and 3 with time 2 give 0.5.
                        float amount = (time - Times[i]) / delta;
                        return _linearInterpolator(Values[i], Values[i + 1], amount);
                    }
                case Interpolation.PowerIn:
                    {
                        // Eases in: the amount is squared, so the value starts slowly and speeds
                        // up toward the next key.
                        float amount = (time - Times[i]) / (Times[i + 1] - Times[i]);
                        // Halfway through a segment the blend factor is 0.5 × 0.5 = 0.25.
                        return _linearInterpolator(Values[i], Values[i + 1], amount * amount);
                    }
                case Interpolation.CatmullRom:
                    {
                        int index0, index1, index2, index3;

                        // Neighbours clamp at the ends: in the first segment the key before is the
                        // first key itself, and in the last segment the key after is the segment's
                        // own end key, so no index leaves the list.
                        index0 = (i > 0) ? i - 1 : 0;
                        index1 = i;
                        index2 = i + 1;
                        index3 = ((i + 2 <= last) ? i + 2 : i + 1);

                        float amount = (time - Times[i]) / (Times[i + 1] - Times[i]);

                        // The four keys go in order before, start, end, after, and the spline runs
                        // between the second and third as XNA's CatmullRom methods expect.
                        return _catmullRomInterpolator(Values[index0], Values[index1], Values[index2], Values[index3],
                                                       amount);
                    }
                default:
                    // Any mode without a case yields the first key's value.
                    return Values[0];
            }
        }

        public Interpolator<T> load(string filename)
        {
            // The reader is disposed when parsing ends, also if it throws.
            using (var reader = new StreamReader(filename))
                return load(reader);
        }

        /// <summary>
        /// Reads one directive or key per line, skipping blank lines and lines that start with ';'.
        /// Lines starting with 'multiplier', 'interpolation', 'start' or 'end' set properties from
        /// their second token; any other line is a key whose first token is its time. Directives
        /// apply as they are read, so a multiplier line affects only the keys after it.
        /// </summary>
        public Interpolator<T> load(TextReader reader)
        {
            string line = null;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith(";")) continue;
                // Dots become the current culture's decimal separator, which the parses below
                // use.
                line = line.Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                // Splits on spaces only, so tabs do not separate tokens.
                var tokens = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (line.StartsWith("multiplier"))
                {
                    Multiplier = Single.Parse(tokens[1], NumberStyles.Float);
                }
                else if (line.StartsWith("interpolation"))
                {
                    // Enum names match case-insensitively; the value goes through the
                    // Interpolation setter and its Catmull-Rom check.
                    Interpolation = (Interpolation)Enum.Parse(typeof(Interpolation), tokens[1], true);
                }
                else if (line.StartsWith("start"))
                {
                    StartBehaviour = (Behaviour)Enum.Parse(typeof(Behaviour), tokens[1], true);
                }
                else if (line.StartsWith("end"))
                {
                    EndBehaviour = (Behaviour)Enum.Parse(typeof(Behaviour), tokens[1], true);
                }
                else
                {
                    // The key time is scaled by Multiplier inside Add.
                    var time = float.Parse(tokens[0], NumberStyles.Float);
                    var value = _createFromArray(tokens);
                    Add(time, value);
                }
            }
            return this;
        }
    }
}
