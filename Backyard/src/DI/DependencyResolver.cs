/*
 * Adapts IServiceProvider to the resolver contract, turning a missing service into a
 * TypeResolvingException.
 */
using System;

namespace Backyard.DI
{
    public class DependencyResolver : IDependencyResolver
    {
        private readonly IServiceProvider _provider;

        public DependencyResolver(IServiceProvider provider)
        {
            _provider = provider;
        }

        public object Resolve(Type type)
        {
            try
            {
                var service = _provider.GetService(type);
                if (service != null)
                {
                    return service;
                }
            }
            catch (TypeInitializationException e)
            {
                // Only TypeInitializationException is wrapped; other exceptions from the provider
                // propagate unchanged.
                throw new TypeResolvingException(type, e);
            }

            // Reached when the provider returns null, that is, when the type is not registered.
            throw new TypeResolvingException(type);
        }
    }
}
