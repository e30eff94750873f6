namespace Backyard.Telemetry;

/// <summary>
/// Представляет отслеживаемую метрику.
/// </summary>
[Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
public class Metric
{
    private string _key = null!;

    /// <summary>
    /// Префикс метрики.
    /// </summary>
    public string? MetricPrefix { get; set; }

    /// <summary>
    /// Ключ или название метрики.
    /// </summary>
    public string Key
    {
        get => _key;
        set
        {
            ArgumentException.ThrowIfNullOrEmpty(value);
            _key = value;
        }
    }

    /// <summary>
    /// Значение метрики.
    /// </summary>
    public long Value { get; set; }

    /// <summary>
    /// Тип метрики.
    /// </summary>
    public MetricType Type { get; set; }

    /// <summary>
    /// Дополнительные tag'и метрики.
    /// </summary>
    public IList<MetricTag>? Tags { get; set; }
}
