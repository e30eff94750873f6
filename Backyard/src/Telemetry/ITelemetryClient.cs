  namespace Backyard.Telemetry;

  /// <summary>
  /// Интерфейс телеметрии приложения.
  /// </summary>
  [Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
  public interface ITelemetryClient
  {
    /// <summary>
    /// Регистрирует метрику в микроскоп.
    /// </summary>
    /// <param name="metric">Метрика.</param>
    void Send(Metric metric);
  }
