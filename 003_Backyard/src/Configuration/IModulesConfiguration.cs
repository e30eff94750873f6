using System;

namespace Backyard.Configuration
{
    [Obsolete("Для настройки модулей используйте шаблон параметров (IOptions<>)")]
    public interface IModulesConfiguration
    {
        [Obsolete(
            "В режиме обратной совместимости конфигурации отдаются в режиме ReadOnly. Получение конфигураций возможно только по типу класса, а не интерфейса")]
        TConfig Get<TConfig>() where TConfig : class, new();

        [Obsolete(
            "В режиме обратной совместимости конфигурации отдаются в режиме ReadOnly. Получение конфигураций возможно только по типу класса, а не интерфейса")]
        TConfig Get<TConfig>(TConfig defaultValue) where TConfig : class, new();
    }
}
