using System;
using System.Linq;
using System.Text;

namespace ModShooter.GameSystem
{
    /// <summary>
    /// A generic EventArgs subclass for anything with a single changed value type
    /// </summary>
    public class ValueChangedEventArgs<ValueType> : EventArgs
    {
        /// <summary>
        /// The old value of the previously changed object
        /// </summary>
        public ValueType OldValue { get; protected set; }
        /// <summary>
        /// The new value the previously changed object was set to
        /// </summary>
        public ValueType NewValue { get; protected set; }

        /// <summary>
        /// Creates a new instance of ValueChangedEventArgs
        /// </summary>
        /// <param name="oldValue">The old value of the changed object</param>
        /// <param name="newValue">The new value the changed object was set to</param>
        public ValueChangedEventArgs(ValueType oldValue, ValueType newValue)
        {
            // The values are stored as given; nothing checks whether old and new are equal.
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        /// <summary>
        /// Returns a string containing the old and new value
        /// </summary>
        public override string ToString()
        {
            // Throws if either value is null, because ToString is called on it directly.
            StringBuilder sb = new StringBuilder(80);

            sb.Append("Old Value:  ");
            sb.Append(this.OldValue.ToString());
            sb.Append("\tNew Value:  ");
            sb.Append(this.NewValue.ToString());

            return sb.ToString();
        }
    }
}
