/*
 * Wraps an IServiceScope. Each Resolver access builds a new scope-bound resolver, and Dispose ends
 * the scope along with its disposable scoped services.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Backyard.DI.AspNetCore
{
	internal class DependencyScope : IDependencyScope, IDisposable
	{
		private readonly IServiceScope _scope;

		public IDependencyResolver Resolver => new DependencyResolver(_scope.ServiceProvider, scopedResolver: true);

		public DependencyScope(IServiceScope scope)
		{
			_scope = scope;
		}

		public void Dispose()
		{
			_scope.Dispose();
		}
	}
}
