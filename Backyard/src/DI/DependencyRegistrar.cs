/*
 * Implements IDependencyRegistrar by appending ServiceDescriptor entries to the given
 * IServiceCollection, mapping each DependencyLifestyle through ToAspNetCoreLifetime.
 * FindByServiceType reads entries back through ToBackyardDescriptor. Registration works only until
 * Dispose, which nulls the collection and sets the flag that all three registration methods check
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.DI
{
    internal class DependencyRegistrar : IDependencyRegistrar
    {
        private IServiceCollection _services;

        private bool _disposed;

        public DependencyRegistrar(IServiceCollection services)
        {
            _services = services;
        }

        internal IServiceCollection ServiceCollection => _services;

        public IDependencyRegistrar Register(Type type, Type impl, DependencyLifestyle lifestyle)
        {
            EnsureNotDisposed();

            // The entry is appended with no duplicate check, so when a type is registered twice
            // the container builds a single resolve from the later entry.
            var serviceDescriptor = new ServiceDescriptor(type, impl, lifestyle.ToAspNetCoreLifetime());

            _services.Add(serviceDescriptor);

            return this;
        }

        public IDependencyRegistrar RegisterSingleton(Type type, object instance)
        {
            EnsureNotDisposed();
            _services.AddSingleton(type, instance);

            return this;
        }

        public IDependencyRegistrar Register(Type type, Func<IDependencyResolver, object> factoryMethod,
            DependencyLifestyle lifestyle)
        {
            EnsureNotDisposed();

            // The wrapper is rebuilt on each call around the calling provider, so factoryMethod
            // resolves from the same scope as the service it builds.
            var implementationFactory = new Func<IServiceProvider, object>((services) => factoryMethod(new DependencyResolver(services)));
            var serviceDescriptor = new ServiceDescriptor(type, implementationFactory, lifestyle.ToAspNetCoreLifetime());

            _services.Add(serviceDescriptor);

            return this;
        }

        public IEnumerable<DependencyDescriptor> FindByServiceType(Type serviceType)
        {
            // Matches keep registration order, including entries other code added to the
            // collection. No match gives an empty array. After Dispose the null collection makes
            // Where throw ArgumentNullException.
            return _services.Where(x => x.ServiceType == serviceType)
                .Select(DependencyRegistrarExtensions.ToBackyardDescriptor)
                .ToArray();
        }

        public void Dispose()
        {
            _services = null;
            _disposed = true;
        }

        private void EnsureNotDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("Контейнер был собран и более не доступен для регистрации");
            }
        }
    }
}
