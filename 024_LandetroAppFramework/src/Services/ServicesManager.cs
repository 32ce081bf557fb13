using System;
using System.Collections.Generic;

namespace LandetroAppFramework.Services
{
    /// <summary>
    /// The services the host offers to the pages, one instance per type.
    /// </summary>
    public class ServicesManager
    {
        #region Private Members

        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers a service.
        /// </summary>
        public void AddService(Type serviceType, object service)
        {
            lock (services)
            {
                services[serviceType] = service;
            }
        }

        /// <summary>
        /// Returns the service registered for the type, or null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            lock (services)
            {
                object service;
                return services.TryGetValue(serviceType, out service) ? service : null;
            }
        }

        #endregion
    }
}
