/*
 * Describes one dependency registration: the service type, how to build it (an implementation
 * type, an existing instance or a factory that receives the resolver) and its lifestyle.
 */
using System;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели")]
    public class DependencyDescriptor
    {
        public Type ServiceType { get; set; }

        public Type ImplementationType { get; set; }

        public Object ImplementationInstance { get; set; }

        public Func<IDependencyResolver, Object> ImplementationFactory { get; set; }

        public DependencyLifestyle Lifestyle { get; set; }
    }
}
