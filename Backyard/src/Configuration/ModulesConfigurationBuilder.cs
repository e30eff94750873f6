/*
 * Turns module settings into dependency registrations, each passed to the dependency builder as an
 * action on its service collection. Instances become IOptions singletons, and configure actions go
 * to the options system. The module manager action is only stored and can be read back later
 * through ConfigureManagerAction.
 */
using System;
using System.Linq;
using Backyard.DI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Backyard.Configuration
{
    internal class ModulesConfigurationBuilder :
        IModulesConfigurationBuilder
        , IModuleManagerConfigurator
    {
        private readonly IDependencyBuilder _dependencyBuilder;

        public ModulesConfigurationBuilder(IDependencyBuilder dependencyBuilder)
        {
            _dependencyBuilder = dependencyBuilder;
        }

        /// <summary>
        /// Null until ConfigureModuleManager is called; each call overwrites the previous action.
        /// </summary>
        public Action<ModuleManagerConfiguration> ConfigureManagerAction
        {
            get;
            private set;
        }

        public IModulesConfigurationBuilder Add(object value)
        {
            // value must not be null, because its runtime type is read.
            var type = value.GetType();
            // Example: for class Foo : IFoo this registers IOptions<Foo> and IOptions<IFoo>, both
            // wrapping the same value instance.
            foreach (var configType in type.GetInterfaces().Prepend(type))
            {
                // The OptionsWrapper type is what makes ModulesConfiguration.TryGet treat the type
                // as registered.
                var options = Activator.CreateInstance(typeof(OptionsWrapper<>).MakeGenericType(configType), value)!;
                // Adding the same type twice adds a second registration; standard single-service
                // resolution returns the last one.
                _dependencyBuilder.AddDependencies(x => x.AddSingleton(typeof(IOptions<>).MakeGenericType(configType), options));
            }

            return this;
        }

        public IModulesConfigurationBuilder Configure<TModule, TConfig>(Action<TConfig> configureAction)
            where TModule : Modules.IModule
            where TConfig : class, new()
        {
            // The module type is ignored.
            return Configure(configureAction);
        }

        public IModulesConfigurationBuilder Configure<TConfig>(Action<TConfig> configureAction) where TConfig : class, new()
        {
            // Configure from the options library adds an IConfigureOptions<TConfig>, which
            // ModulesConfiguration.TryGet checks for.
            _dependencyBuilder.AddDependencies(x => x.Configure(configureAction));

            return this;
        }

        public IModulesConfigurationBuilder ConfigureModuleManager(Action<ModuleManagerConfiguration> configureManagerAction)
        {
            ConfigureManagerAction = configureManagerAction;
            return this;
        }
    }
}
