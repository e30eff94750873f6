/*
 * Collects registrations in a caller-supplied IServiceCollection and builds a single service
 * provider from it lazily, on the first BuildResolver or Verify call. The constructor registers
 * the scope factory, and the lazy factory adds IDependencyResolver just before building with scope
 * validation on. Verify resolves each closed service type once, so that missing or badly scoped
 * dependencies fail early.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Backyard.DI.AspNetCore
{
	/// <summary>
	/// Wraps the IServiceCollection that modules register into; the provider is built once, on
	/// first resolve or verify.
	/// </summary>
	public class AspNetCoreDependencyBuilder : IDependencyBuilder
	{
		private readonly IServiceCollection _services;

		private readonly Lazy<IServiceProvider> _provider;

		private bool _verified;

		public AspNetCoreDependencyBuilder(IServiceCollection services)
		{
			_services = services;
			_services.AddSingleton<IDependencyScopeFactory, DependencyScopeFactory>();
			// Lazy defers the build so that AddDependencies calls made after construction still
			// reach the collection before the provider exists.
			_provider = new Lazy<IServiceProvider>(CreateServiceProvider);
		}

		public IDependencyVerifier DependencyVerifier => new Backyard.DI.DependencyVerifier(_services);

		public IDependencyBuilder AddDependencies(Action<IServiceCollection> action)
		{
			if (action == null)
			{
				throw new ArgumentNullException(nameof(action));
			}
			action(_services);
			return this;
		}

		public IServiceProvider BuildResolver(bool skipValidation = false)
		{
			if (!skipValidation)
			{
				Verify();
			}
			return _provider.Value;
		}

		public void Verify()
		{
			if (!_verified)
			{
				IServiceProvider rootProvider = _provider.Value;
				using IServiceScope scope = rootProvider.CreateScope();
				IServiceProvider scopedProvider = scope.ServiceProvider;
				foreach (ServiceDescriptor service in _services)
				{
					// Open generic descriptors cannot be resolved without type arguments, so they
					// are skipped.
					if (!service.ServiceType.ContainsGenericParameters)
					{
						try
						{
							if (service.Lifetime == ServiceLifetime.Scoped)
							{
								scopedProvider.GetRequiredService(service.ServiceType);
							}
							else
							{
								rootProvider.GetRequiredService(service.ServiceType);
							}
						}
						catch (InvalidOperationException)
						{
							// With scope validation, resolving a service that needs a scoped
							// dependency from the root throws InvalidOperationException. It is
							// retried from the scope, so transients that use scoped services pass,
							// while real failures throw again and escape.
							scopedProvider.GetRequiredService(service.ServiceType);
						}
					}
				}
			}
			// This is reached only when verification finished without throwing, so later calls
			// skip the loop.
			_verified = true;
		}

		private IServiceProvider CreateServiceProvider()
		{
			// Adding it inside the lazy factory runs once, at build time, and it resolves through
			// whichever provider asks for it.
			_services.AddSingleton<IDependencyResolver>(p => new DependencyResolver(p));
			return _services.BuildServiceProvider(validateScopes: true);
		}
	}
}
