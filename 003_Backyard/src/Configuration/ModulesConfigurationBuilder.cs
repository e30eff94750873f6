using System;
using System.Linq;
using Backyard.DI;
using Backyard.Extentions;
using Microsoft.Extensions.DependencyInjection;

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

        public Action<ModuleManagerConfiguration> ConfigureManagerAction
        {
            get;
            private set;
        }

        public IModulesConfigurationBuilder Add(object value)
        {
            var type = value.GetType();
            GetType().GetMethods()
               .First(x => x.Name == "Configure" && x.GetGenericArguments().Length == 1)
               .MakeGenericMethod(type)
               .Invoke(this, new object[] { GetType().GetMethod("CreateConfigureAction", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).MakeGenericMethod(type).Invoke(this, new object[] { value }) });

            return this;
        }

        public IModulesConfigurationBuilder Configure<TModule, TConfig>(Action<TConfig> configureAction)
            where TModule : Modules.IModule
            where TConfig : class, new()
        {
            return Configure(configureAction);
        }

        public IModulesConfigurationBuilder Configure<TConfig>(Action<TConfig> configureAction) where TConfig : class, new()
        {
            _dependencyBuilder.AddDependencies(x => x.Configure(configureAction));

            return this;
        }

        public IModulesConfigurationBuilder ConfigureModuleManager(Action<ModuleManagerConfiguration> configureManagerAction)
        {
            ConfigureManagerAction = configureManagerAction;
            return this;
        }

        private static Action<T> CreateConfigureAction<T>(T value) where T : class
        {
            return (T x) => value.Copy(x);
        }
    }
}
