/*
 * Registration contract keyed by service type. It offers type, instance and factory forms and a
 * lookup of existing descriptors. Each register method returns the registrar, and the registrar is
 * disposable.
 */
using System;
using System.Collections.Generic;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
    public interface IDependencyRegistrar : IDisposable
    {
        IDependencyRegistrar Register(Type type, Type impl, DependencyLifestyle lifestyle);
        IDependencyRegistrar RegisterSingleton(Type type, object instance);
        IDependencyRegistrar Register(Type type, Func<IDependencyResolver, object> factoryMethod, DependencyLifestyle lifestyle);
        IEnumerable<DependencyDescriptor> FindByServiceType(Type serviceType);
    }
}
