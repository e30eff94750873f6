using System.Diagnostics.CodeAnalysis;
using Backyard.Telemetry;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Backyard.Telemetry;

/// <summary>
/// Возвращает пустую реализацию для клиента телеметрии.
/// </summary>
[ExcludeFromCodeCoverage]
public class NoOpTelemetryClient:ITelemetryClient
{
    private readonly ILogger<NoOpTelemetryClient> _logger;
    private bool _shouldWarn;

    /// <summary>
    /// Конструктор класса <inheritdoc cref="NoOpTelemetryClient"/>.
    /// </summary>
    /// <param name="shouldWarn">Выводить или нет в лог warning о том, что телеметрия не записывается.</param>
    /// <param name="logger">Логгер.</param>
    public NoOpTelemetryClient(bool shouldWarn, ILogger<NoOpTelemetryClient>? logger = null)
    {
        _logger = logger ?? NullLogger<NoOpTelemetryClient>.Instance;
        _shouldWarn = shouldWarn;
    }

    /// <inheritdoc/>
    public void Send(Metric metric)
    {
        if (_shouldWarn)
        {
            _logger.TelemetryNotSent();
            _shouldWarn = false;
        }
    }
}
