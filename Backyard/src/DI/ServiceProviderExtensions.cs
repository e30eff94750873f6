/*
 * Lets resolve calls run directly against IServiceProvider. The Try methods return null for
 * unregistered services, while Resolve throws TypeResolvingException instead.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.DI
{
    [Obsolete("Методы для обратной совместимости между IDependencyResolver и IServiceProvider")]
    public static class ServiceProviderExtensions
    {
        [Obsolete("Методы для обратной совместимости между IDependencyResolver и IServiceProvider")]
        public static T TryResolve<T>(this IServiceProvider resolver) where T : class
        {
            return resolver.GetService<T>();
        }

        [Obsolete("Методы для обратной совместимости между IDependencyResolver и IServiceProvider")]
        public static object TryResolve(this IServiceProvider resolver, Type type)
        {
            return resolver.GetService(type);
        }

        [Obsolete("Методы для обратной совместимости между IDependencyResolver и IServiceProvider")]
        public static T Resolve<T>(this IServiceProvider resolver) where T : class
        {
            // Unlike DependencyResolver.Resolve, a TypeInitializationException is not wrapped
            // here.
            return resolver.GetService<T>() ?? throw new TypeResolvingException(typeof(T));
        }
    }
}
