/*
 * Internal contract that lets a builder store a module manager setup action and hand it back later
 * through ConfigureManagerAction.
 */
using System;

namespace Backyard.Configuration
{
    internal interface IModuleManagerConfigurator
    {
        Action<ModuleManagerConfiguration> ConfigureManagerAction { get; }
        IModulesConfigurationBuilder ConfigureModuleManager(Action<ModuleManagerConfiguration> configureManagerAction);
    }
}
