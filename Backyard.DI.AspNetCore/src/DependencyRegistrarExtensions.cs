/*
 * Exposes the IServiceCollection behind a registrar and converts ASP.NET Core descriptors into
 * Backyard descriptors, copying type, instance, factory and lifetime.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Backyard.DI.AspNetCore
{
	public static class DependencyRegistrarExtensions
	{
		public static IServiceCollection AsServiceCollection(this IDependencyRegistrar registrar)
		{
			// Any registrar that is not a DependencyRegistrar makes this cast throw
			// InvalidCastException.
			return ((DependencyRegistrar)registrar).ServiceCollection;
		}

		internal static DependencyDescriptor ToBackyardDescriptor(this ServiceDescriptor descriptor)
		{
			if (descriptor == null)
			{
				return null;
			}
			DependencyDescriptor dependencyDescriptor = new DependencyDescriptor();
			dependencyDescriptor.ServiceType = descriptor.ServiceType;
			dependencyDescriptor.ImplementationType = descriptor.ImplementationType;
			dependencyDescriptor.ImplementationInstance = descriptor.ImplementationInstance;
			// The wrapper is set only when the descriptor has a factory.
			dependencyDescriptor.ImplementationFactory = descriptor.ImplementationFactory == null ? null : resolver =>
			{
				// The container factory needs an IServiceProvider, so one is resolved through the
				// Backyard resolver it is given.
				return descriptor.ImplementationFactory(resolver.Resolve<IServiceProvider>());
			};
			// A lifetime outside the three known values throws here.
			dependencyDescriptor.Lifestyle = descriptor.Lifetime.ToBackyardLifestyle();
			return dependencyDescriptor;
		}
	}
}
