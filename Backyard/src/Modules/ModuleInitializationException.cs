namespace Backyard.Modules;

/// <summary>
/// Исключение инициализации модуля.
/// </summary>
[Serializable]
public class ModuleInitializationException : Exception
{
    /// <summary>
    /// Создает экземпляр <see cref="ModuleInitializationException"/>.
    /// </summary>
    /// <param name="message">Текст ошибки.</param>
    /// <param name="moduleType">Тип модуля.</param>
    public ModuleInitializationException(string message, Type moduleType)
        : base(message)
    {
        ModuleType = moduleType;
    }

    /// <summary>
    /// Создает экземпляр <see cref="ModuleInitializationException"/>.
    /// </summary>
    /// <param name="message">Текст ошибки.</param>
    /// <param name="moduleType">Тип модуля.</param>
    /// <param name="innerException">Внутреннее исключение.</param>
    public ModuleInitializationException(string message, Type moduleType, Exception innerException)
        : base(message, innerException)
    {
        ModuleType = moduleType;
    }

    /// <summary>
    /// Тип модуля.
    /// </summary>
    public Type ModuleType { get; }
}
