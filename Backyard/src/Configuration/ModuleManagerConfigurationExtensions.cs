/*
 * Extension that passes a module manager setup action to the builder and returns the same builder
 * for chaining.
 */
using System;

namespace Backyard.Configuration
{
    public static class ModuleManagerConfigurationExtensions
    {
        /// <summary>
        /// The cast throws InvalidCastException unless builder also implements
        /// IModuleManagerConfigurator, as ModulesConfigurationBuilder does; a second call replaces
        /// the first action.
        /// </summary>
        [Obsolete(
            "Для настройки Backyard воспользуйтесь перегрузкой подключения с явной передачей экземпляра настроек")]
        public static IModulesConfigurationBuilder ConfigureModuleManager(
            this IModulesConfigurationBuilder builder,
            Action<ModuleManagerConfiguration> configureModuleManager)
        {
            ((IModuleManagerConfigurator)builder).ConfigureModuleManager(configureModuleManager);

            return builder;
        }
    }
}
