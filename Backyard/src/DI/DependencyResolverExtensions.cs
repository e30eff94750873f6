/*
 * Typed and non-throwing helpers over IDependencyResolver. The Try methods catch only
 * TypeResolvingException and return null in its place, so other failures still propagate.
 * Resolve<T> casts the untyped result.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели")]
    public static class DependencyResolverExtensions
    {
        [Obsolete("Собственные абстракции DI устарели, используйте скоупы IServiceProvider")]
        public static IDependencyScope CreateScope(this IDependencyResolver resolver)
        {
            // Throws if no IDependencyScopeFactory can be resolved.
            return resolver.Resolve<IDependencyScopeFactory>().CreateScope();
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceProvider")]
        public static T TryResolve<T>(this IDependencyResolver resolver) where T : class
        {
            try
            {
                return resolver.Resolve<T>();
            }
            catch (TypeResolvingException)
            {
                // For the reference type T, default is null.
                return default;
            }
        }

        [Obsolete("Собственные абстракции DI устарели, используйте скоупы IServiceProvider")]
        public static object TryResolve(this IDependencyResolver resolver, Type type)
        {
            try
            {
                return resolver.Resolve(type);
            }
            catch (TypeResolvingException)
            {
                // Any other exception type is not caught here.
                return null;
            }
        }

        [Obsolete("Собственные абстракции DI устарели, используйте скоупы IServiceProvider")]
        public static T Resolve<T>(this IDependencyResolver resolver) where T : class
        {
            // The cast throws InvalidCastException if the resolved object is not a T.
            return (T)resolver.Resolve(typeof(T));
        }
    }
}
