/*
 * Disposable scope that exposes a resolver; the CreateScope extension obtains one from
 * IDependencyScopeFactory.
 */
using System;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели, используйте IServiceProvider и его скоупы")]
    public interface IDependencyScope : IDisposable
    {
        IDependencyResolver Resolver { get; }
    }
}
