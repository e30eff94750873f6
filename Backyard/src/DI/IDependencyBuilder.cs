/*
 * Builder that collects service-collection actions and builds a provider from them;
 * LazyServiceProvider calls BuildResolver with validation skipped.
 */
using Microsoft.Extensions.DependencyInjection;
using System;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели")]
    public interface IDependencyBuilder
    {
        IDependencyBuilder AddDependencies(Action<IServiceCollection> action);
        IServiceProvider BuildResolver(bool skipValidation = false);
        void Verify();
        IDependencyVerifier DependencyVerifier { get; }
    }
}
