/*
 * Registers dependencies for modules by adding ServiceDescriptors to a shared IServiceCollection.
 * Each Register method returns the registrar for chaining. Dispose drops the collection reference
 * and marks the registrar disposed, and after that every register call throws
 * ObjectDisposedException.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Backyard.DI.AspNetCore
{
	internal class DependencyRegistrar : IDependencyRegistrar, IDisposable
	{
		/// <summary>
		/// Not readonly because Dispose clears it.
		/// </summary>
		private IServiceCollection _services;

		private bool _disposed;

		internal IServiceCollection ServiceCollection => _services;

		public DependencyRegistrar(IServiceCollection services)
		{
			_services = services;
		}

		public IDependencyRegistrar Register(Type type, Type impl, DependencyLifestyle lifestyle)
		{
			EnsureNotDisposed();
			ServiceDescriptor serviceDescriptor = new ServiceDescriptor(type, impl, lifestyle.ToAspNetCoreLifetime());
			// Add appends without checking for an existing entry, so registering a type twice
			// keeps both, and a single resolve gets the last one.
			_services.Add(serviceDescriptor);
			return this;
		}

		public IDependencyRegistrar RegisterSingleton(Type type, object instance)
		{
			EnsureNotDisposed();
			_services.AddSingleton(type, instance);
			return this;
		}

		public IDependencyRegistrar Register(Type type, Func<IDependencyResolver, object> factoryMethod, DependencyLifestyle lifestyle)
		{
			EnsureNotDisposed();
			// Each time the container runs the factory, it wraps the provider it passes in, so a
			// scoped factory sees that scope's provider.
			Func<IServiceProvider, object> implementationFactory = services => factoryMethod(new DependencyResolver(services));
			ServiceDescriptor serviceDescriptor = new ServiceDescriptor(type, implementationFactory, lifestyle.ToAspNetCoreLifetime());
			_services.Add(serviceDescriptor);
			return this;
		}

		public IEnumerable<DependencyDescriptor> FindByServiceType(Type serviceType)
		{
			// ToArray takes a snapshot in registration order, so registrations made later do not
			// show up in the returned sequence.
			return _services.Where(x => x.ServiceType == serviceType).Select(x => x.ToBackyardDescriptor()).ToArray();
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
