/*
 * Read-only access to registered configuration objects, looked up by class or interface type.
 */
using System;

namespace Backyard.Configuration
{
    [Obsolete("Для настройки модулей используйте шаблон параметров (IOptions<>)")]
    public interface IModulesConfiguration
    {
        /// <summary>
        /// This overload fails when nothing is registered for the type; ModulesConfiguration throws
        /// ArgumentException in that case.
        /// </summary>
        [Obsolete(
            "В режиме обратной совместимости конфигурации отдаются в режиме ReadOnly. Получение конфигураций возможно по типу класса или интерфейса")]
        TConfig Get<TConfig>() where TConfig : class;

        /// <summary>
        /// Returns defaultValue instead of failing when the type is not registered.
        /// </summary>
        [Obsolete(
            "В режиме обратной совместимости конфигурации отдаются в режиме ReadOnly. Получение конфигураций возможно по типу класса или интерфейса")]
        TConfig Get<TConfig>(TConfig defaultValue) where TConfig : class;
    }
}
