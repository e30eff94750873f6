namespace Backyard.Telemetry;

/// <summary>
/// Дополнительные данные для записи метрики.
/// </summary>
[Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
public class MetricTag
{
    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="MetricTag"/>.
    /// </summary>
    /// <param name="key">Ключ тэга.</param>
    /// <param name="value">Значение.</param>
    /// <param name="useInPath">Должен ли сбор метрики быть некорректным если не задано поле.</param>
    public MetricTag(string key, string value, bool useInPath = false)
    {
        if (!useInPath)
        {
            ArgumentNullException.ThrowIfNull(key);
        }

        ArgumentNullException.ThrowIfNull(value);

        Key = key;
        Value = value;
        UseInPath = useInPath;
    }

    /// <summary>
    /// Ключ значения.
    /// </summary>
    public string Key { get; }

    /// <summary>
    /// Значение.
    /// </summary>
    public string Value { get; }

    /// <summary>
    /// Должен ли сбор метрики быть некорректным если не задано поле.
    /// </summary>
    public bool UseInPath { get; }
}
