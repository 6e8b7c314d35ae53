/*
 * Sets a public property of a wrapped object by name through reflection. The constructor also
 * prints every public property name to the console.
 */
using System;
using System.Reflection;

namespace Engine.Util {
    public class PropertyController {
        private readonly object _obj;
        private readonly Type _type;

        public PropertyController(object obj) {
            _obj = obj;
            _type = obj.GetType();
            foreach (PropertyInfo p in _type.GetProperties()) {
                Console.WriteLine(p.Name);
            }
        }

        public bool SetPropertyToValue(string prop, object value) {
            foreach (PropertyInfo p in _type.GetProperties()) {
                // The type must match exactly, so an int value will not set a float property. A
                // null value throws at GetType.
                if (p.Name.Equals(prop) && p.CanWrite && p.PropertyType.Equals(value.GetType())) {
                    p.SetValue(_obj, value, null);
                    return true;
                }
            }
            return false;
        }
    }
}
