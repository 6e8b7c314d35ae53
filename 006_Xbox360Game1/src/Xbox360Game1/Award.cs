/*
 * Holds an award's name and three integer settings, each starting at one when constructed.
 */
namespace Xbox360Game1 {
    using System;

    public class Award { 
        public String Name { get; set; }
        public int ProgressNeeded { get; set; }
        public int ProgressIncrement { get; set; }
        public int Value { get; set; }

        public Award() {
            ProgressNeeded = 1;
            ProgressIncrement = 1;
            Value = 1;
        }
    }

}
