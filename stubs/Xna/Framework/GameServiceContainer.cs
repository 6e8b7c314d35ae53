// Stand-in for the XNA Framework 3.1 GameServiceContainer.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public class GameServiceContainer : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary>
        /// A null provider is stored here; XNA rejects it with ArgumentNullException.
        /// </summary>
        public void AddService(Type type, object provider)
        {
            if (services.ContainsKey(type)) throw new ArgumentException("A service of this type is already present.");
            services.Add(type, provider);
        }

        public void RemoveService(Type type)
        {
            services.Remove(type);
        }

        public object GetService(Type serviceType)
        {
            object o;
            return services.TryGetValue(serviceType, out o) ? o : null;
        }
    }
}
