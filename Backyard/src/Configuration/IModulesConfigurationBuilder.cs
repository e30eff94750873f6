/*
 * Fluent builder for module settings; each method returns the builder, so calls can be chained.
 */
using System;

namespace Backyard.Configuration
{
    [Obsolete("Для настройки модулей используйте шаблон параметров (IOptions<>)")]
    public interface IModulesConfigurationBuilder
    {
        /// <summary>
        /// Registers the instance under its concrete type and under each interface it implements.
        /// </summary>
        [Obsolete(
            "Регистрация происходит в ограниченном режиме под конкретным типом конфигурации и под типами её интерфейсов")]
        IModulesConfigurationBuilder Add(object value);

        /// <summary>
        /// TModule only constrains the call; the settings are handled the same way as in the
        /// single-type overload.
        /// </summary>
        [Obsolete(
            "Необходимости в указании типа настроек модуля более нет. Используйте перегрузку без {TConfig} или подсистему IOptions")]
        IModulesConfigurationBuilder Configure<TModule, TConfig>(Action<TConfig> configureAction)
            where TModule : Modules.IModule
            where TConfig : class, new();

        /// <summary>
        /// The action changes a TConfig instance that the options system creates, which is why
        /// TConfig needs a parameterless constructor.
        /// </summary>
        IModulesConfigurationBuilder Configure<TConfig>(Action<TConfig> configureAction) where TConfig : class, new();
    }
}
