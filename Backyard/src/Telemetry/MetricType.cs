  namespace Backyard.Telemetry;

  /// <summary>
  /// Перечисление доступных типов метрик.
  /// </summary>
  [Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
  public enum MetricType
  {
    Timing,
    Increment,
    Decrement,
  }
