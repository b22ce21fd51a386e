using System;
using System.Collections.Generic;

namespace Bubbles
{
    /// <summary>
    /// A minimal IServiceProvider that maps each service type to one instance, so the
    /// ContentManager can find the graphics device.
    /// </summary>
    public class AppServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        /// <summary> 
        /// Adds a service to this service provider
        /// </summary> 
        /// <param name="serviceType">The type of service to add</param> 
        /// <param name="service">The service to add</param> 
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="serviceType"/> or <paramref name="service"/> is null
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If <paramref name="service"/> does not match <paramref name="serviceType"/>
        /// </exception>
        public void AddService(Type serviceType, object service)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            if (service == null)
            {
                throw new ArgumentNullException("service");
            }

            // Rejects an instance that cannot be cast to the requested type, so GetService callers
            // can cast the result directly.
            if (!serviceType.IsAssignableFrom(service.GetType()))
            {
                throw new ArgumentException("service does not match the specified serviceType");
            }

            // Dictionary.Add throws if the type is already registered; each type may be added only
            // once.
            services.Add(serviceType, service);
        }

        /// <summary> 
        /// Gets an object representing the requested service
        /// </summary> 
        /// <param name="serviceType">the service to gets</param> 
        /// <returns>an object representing the requested service, or null if the service is not supported by this provider</returns> 
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="serviceType"/> is null
        /// </exception> 
        public object GetService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            object service;
            // An unregistered type leaves service null, which is returned instead of throwing.
            services.TryGetValue(serviceType, out service);
            return service;
        }

        /// <summary> 
        /// Removes a service with the specified type.
        /// </summary> 
        /// <param name="serviceType">the type of the service to remove</param> 
        public void RemoveService(Type serviceType)
        {
            if (serviceType == null)
            {
                throw new ArgumentNullException("serviceType");
            }

            // Removing a type that is not registered does nothing.
            services.Remove(serviceType);
        }
    }
}
