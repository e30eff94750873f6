/*
 * Creates scopes; the CreateScope extension on IDependencyResolver resolves it.
 */
using System;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели, используйте скоупы IServiceProvider")]
    public interface IDependencyScopeFactory
    {
        IDependencyScope CreateScope();
    }
}
