/*
 * Resolves types from the current HTTP request's services when a request is active and this
 * resolver is not scope-bound. Otherwise it uses the wrapped provider. A null result or a
 * type-initialization failure becomes TypeResolvingException.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Backyard.DI.AspNetCore
{
	internal class DependencyResolver : IDependencyResolver
	{
		private readonly IServiceProvider _provider;

		private readonly bool _scopedResolver;

		public DependencyResolver(IServiceProvider provider, bool scopedResolver = false)
		{
			_provider = provider;
			_scopedResolver = scopedResolver;
		}

		public object Resolve(Type type)
		{
			try
			{
				object service = TryResolveScopedProvider().GetService(type);
				if (service != null)
				{
					return service;
				}
			}
			catch (TypeInitializationException exception)
			{
				throw new TypeResolvingException(type, exception);
			}
			// GetService returns null for an unregistered type, which ends up here.
			throw new TypeResolvingException(type);
		}

		private IServiceProvider TryResolveScopedProvider()
		{
			IHttpContextAccessor httpContextAccessor = _provider.GetService<IHttpContextAccessor>();
			// Resolvers created by DependencyScope keep to their own scope, even during a request.
			if (httpContextAccessor?.HttpContext != null && !_scopedResolver)
			{
				return httpContextAccessor.HttpContext.RequestServices;
			}
			return _provider;
		}
	}
}
