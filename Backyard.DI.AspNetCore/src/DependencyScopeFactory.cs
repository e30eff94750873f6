/*
 * Creates Backyard scopes as child scopes of the provider that built this factory, which is the
 * root when it is resolved as a singleton.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Backyard.DI.AspNetCore
{
	internal class DependencyScopeFactory : IDependencyScopeFactory
	{
		private readonly IServiceProvider _provider;

		public DependencyScopeFactory(IServiceProvider provider)
		{
			_provider = provider;
		}

		public IDependencyScope CreateScope()
		{
			return new DependencyScope(_provider.CreateScope());
		}
	}
}
