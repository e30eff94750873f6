/*
 * Obsolete generic and shorthand overloads over IDependencyRegistrar, plus the conversion from
 * ServiceDescriptor back to DependencyDescriptor. The Register overloads only turn type parameters
 * into Type objects, or use a type as its own implementation, before calling the registrar.
 * TryRegisterSingleton and the TryRegister overloads that take an implementation or a factory call
 * FindByServiceType first and add nothing when it returns any entry, so the first registration of
 * a service type wins.
 */
using System;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.DI
{
    [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
    public static class DependencyRegistrarExtensions
    {
        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar Register<T>(this IDependencyRegistrar dependencyRegistrar,
            DependencyLifestyle lifestyle) where T : class
        {
            return dependencyRegistrar.Register(typeof(T), lifestyle);
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar TryRegister<T>(this IDependencyRegistrar dependencyRegistrar,
            DependencyLifestyle lifestyle) where T : class
        {
            return dependencyRegistrar.TryRegister(typeof(T), lifestyle);
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar Register(this IDependencyRegistrar dependencyRegistrar, Type type,
            DependencyLifestyle lifestyle)
        {
            // The type doubles as its own implementation, so an interface or abstract class
            // registered this way gives a descriptor the container cannot construct.
            return dependencyRegistrar.Register(type, type, lifestyle);
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar TryRegister(this IDependencyRegistrar dependencyRegistrar, Type type,
            DependencyLifestyle lifestyle)
        {
            return dependencyRegistrar.TryRegister(type, type, lifestyle);
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar Register<TType, TImpl>(this IDependencyRegistrar dependencyRegistrar,
            DependencyLifestyle lifestyle = DependencyLifestyle.Transient) where TType : class where TImpl : class, TType
        {
            return dependencyRegistrar.Register(typeof(TType), typeof(TImpl), lifestyle);
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar TryRegister<TType, TImpl>(this IDependencyRegistrar dependencyRegistrar,
            DependencyLifestyle lifestyle) where TType : class where TImpl : class, TType
        {
            return dependencyRegistrar.TryRegister(typeof(TType), typeof(TImpl), lifestyle);
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar RegisterSingleton<TType>(this IDependencyRegistrar dependencyRegistrar,
            TType instance) where TType : class
        {
            return dependencyRegistrar.RegisterSingleton(typeof(TType), instance);
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar TryRegisterSingleton<TType>(this IDependencyRegistrar dependencyRegistrar,
            TType instance) where TType : class
        {
            // Any existing entry for TType blocks the instance, whatever its lifestyle or kind,
            // and the instance is then dropped without error. The registrar comes back either way
            // so calls can be chained.
            var descriptors = dependencyRegistrar.FindByServiceType(typeof(TType));
            if (!descriptors.Any())
            {
                return dependencyRegistrar.RegisterSingleton(typeof(TType), instance);
            }

            return dependencyRegistrar;
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar Register<TType>(this IDependencyRegistrar dependencyRegistrar,
            Func<IDependencyResolver, TType> factoryMethod, DependencyLifestyle lifestyle = DependencyLifestyle.Transient) where TType : class
        {
            return dependencyRegistrar.Register(typeof(TType), factoryMethod, lifestyle);
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar TryRegister<TType>(this IDependencyRegistrar dependencyRegistrar,
            Func<IDependencyResolver, TType> factoryMethod, DependencyLifestyle lifestyle) where TType : class
        {
            // The check is by service type only, so an earlier type or instance registration for
            // TType keeps factoryMethod from being added.
            var descriptors = dependencyRegistrar.FindByServiceType(typeof(TType));
            if (!descriptors.Any())
            {
                return dependencyRegistrar.Register(typeof(TType), factoryMethod, lifestyle);
            }

            return dependencyRegistrar;
        }

        [Obsolete("Собственные абстракции DI устарели, используйте IServiceCollection")]
        public static IDependencyRegistrar TryRegister(this IDependencyRegistrar dependencyRegistrar, Type type,
            Type impl, DependencyLifestyle lifestyle)
        {
            // Example: with IClock already mapped to SystemClock, TryRegister(typeof(IClock),
            // typeof(FakeClock), lifestyle) finds one descriptor and returns the registrar
            // unchanged, so SystemClock stays.
            var descriptors = dependencyRegistrar.FindByServiceType(type);
            if (!descriptors.Any())
            {
                return dependencyRegistrar.Register(type, impl, lifestyle);
            }

            return dependencyRegistrar;
        }

        [Obsolete("Собственные абстракции DI устарели")]
        public static IServiceCollection AsServiceCollection(this IDependencyRegistrar registrar)
        {
            // The cast accepts only the DependencyRegistrar of this namespace, so another
            // IDependencyRegistrar throws InvalidCastException. After that registrar is disposed
            // the result is null.
            return ((DependencyRegistrar)registrar).ServiceCollection;
        }

        internal static DependencyDescriptor ToBackyardDescriptor(this ServiceDescriptor descriptor)
        {
            if (descriptor == null)
            {
                return null;
            }

            // Fields copy across one to one except the factory. A ServiceDescriptor factory wants
            // an IServiceProvider while a DependencyDescriptor factory gets a resolver, so the
            // wrapper asks the resolver for IServiceProvider and passes it on. The wrapped factory
            // therefore depends on the resolver being able to supply IServiceProvider.
            return new DependencyDescriptor
            {
                ServiceType = descriptor.ServiceType,
                ImplementationType = descriptor.ImplementationType,
                ImplementationInstance = descriptor.ImplementationInstance,
                ImplementationFactory = descriptor.ImplementationFactory == null
                    ? null
                    : (resolver) => descriptor.ImplementationFactory(resolver.Resolve<IServiceProvider>()),
                Lifestyle = descriptor.Lifetime.ToBackyardLifestyle()
            };
        }
    }
}
