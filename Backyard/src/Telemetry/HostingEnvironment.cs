  namespace Backyard.Telemetry;

  /// <summary>
  /// Предоставляет возможность выбора одного из доступных окружений для запуска программы.
  /// </summary>
  [Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
  public enum HostingEnvironment
  {
    Development,

    Testing,

    Staging,

    Production,
  }
