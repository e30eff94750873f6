/*
 * Looks up a service by runtime type; DependencyResolver throws TypeResolvingException when the
 * service is absent.
 */
using System;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели, используйте IServiceProvider")]
    public interface IDependencyResolver
    {
        object Resolve(Type type);
    }
}
