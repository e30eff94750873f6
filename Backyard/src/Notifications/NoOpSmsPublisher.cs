/*
 * Stands in for an SMS publisher when sending is disabled. Each overload writes the same
 * parameterless Warning and returns a completed task, ignoring the phone, the text and any
 * schedule.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Backyard.Notifications;

/// <summary>
/// Пустая реализация отправщика SMS-сообщений, просто пишет в лог.
/// </summary>
[ExcludeFromCodeCoverage]
public class NoOpSmsPublisher : ISmsPublisher
{
    private readonly ILogger<NoOpSmsPublisher> _logger;

    /// <summary>
    /// Создает экземпляр <see cref="NoOpSmsPublisher"/>.
    /// </summary>
    /// <param name="logger">Логгер.</param>
    public NoOpSmsPublisher(ILogger<NoOpSmsPublisher>? logger = null)
    {
        // A null logger falls back to NullLogger, which drops the warning.
        _logger = logger ?? NullLogger<NoOpSmsPublisher>.Instance;
    }

    /// <inheritdoc />
    public Task SendSmsAsync(string phone, string text)
    {
        _logger.SmsNotSent();
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public Task SendSmsAsync(string phone, string text, SmsSchedule? schedule)
    {
        _logger.SmsNotSent();
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public Task SendSmsAsync(string phone, string text, IEnumerable<SmsSchedule>? schedules)
    {
        // It logs once per call, however many schedules are given, including none or null.
        _logger.SmsNotSent();
        return Task.CompletedTask;
    }
}
