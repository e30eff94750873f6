/*
 * Stands in for an email publisher when sending is disabled. Every overload only writes a Warning
 * through the generated logger methods and reports success without sending anything. Overloads
 * that return Result give Success() with no SentInfo, even for batches, so callers get no
 * per-recipient details. The string-argument overloads return a completed task. Message bodies and
 * attachments are ignored.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Backyard.Notifications;

/// <summary>
/// Пустая реализация отправщика email-сообщений, просто пишет в лог.
/// </summary>
[ExcludeFromCodeCoverage]
#pragma warning disable CS0618 // Type or member is obsolete
public class NoOpEmailPublisher : IEmailPublisher
#pragma warning restore CS0618 // Type or member is obsolete
{
    private readonly ILogger<NoOpEmailPublisher> _logger;

    /// <summary>
    /// Создает экземпляр <see cref="NoOpEmailPublisher"/>.
    /// </summary>
    /// <param name="logger">Логгер.</param>
    public NoOpEmailPublisher(ILogger<NoOpEmailPublisher>? logger = null)
    {
        // Without a logger, NullLogger discards the warnings and the publisher stays silent.
        _logger = logger ?? NullLogger<NoOpEmailPublisher>.Instance;
    }

    /// <inheritdoc />
    public Task<Result<SentMessageInfo> > SendMessageAsync(EmailMessage email, CancellationToken cancellationToken = default)
    {
        _logger.EmailNotSent(email.From, email.To, email.Subject);
        // SentInfo stays null because Success() is created without details.
        return Task.FromResult(Result<SentMessageInfo>.Success());
    }

    /// <inheritdoc/>
    public Task<Result<SentMessageInfo>> SendMessageAsync<T>(TemplatedEmailMessage<T> email, CancellationToken cancellationToken = default)
    {
        _logger.TemplatedEmailNotSent(email.From, email.To, email.TemplateId);
        return Task.FromResult(Result<SentMessageInfo>.Success());
    }

    /// <inheritdoc/>
    public Task<Result<IReadOnlyCollection<SentMessageInfo>>> SendMessageAsync(Batch.EmailMessageBatch email, CancellationToken cancellationToken = default)
    {
        // All recipients go into one log entry, so To values "x" and "y" become "x,y".
        var recipients = string.Join(',', email.RecipientData!.Select(x => x.To));
        _logger.EmailNotSent(email.From, recipients, email.Subject);
        // The whole batch gets a single result, with no SentMessageInfo per recipient.
        return Task.FromResult(Result<IReadOnlyCollection<SentMessageInfo>>.Success());
    }
    
    /// <inheritdoc/>
    public Task<Result<IReadOnlyCollection<SentMessageInfo>>> SendMessageAsync<TDefaultVariables, TPersonalVariables>(Batch.TemplatedEmailMessageBatch<TDefaultVariables, TPersonalVariables> message, CancellationToken cancellationToken = default)
    {
        var recipients = string.Join(',', message.RecipientData!.Select(x => x.To));
        // Template batches are logged by template identifier, with the same comma-joined
        // recipients.
        _logger.TemplatedEmailNotSent(message.From, recipients, message.TemplateId);
        return Task.FromResult(Result<IReadOnlyCollection<SentMessageInfo>>.Success());
    }

    /// <inheritdoc />
    public Task SendMessageAsync(string from, string to, string subject, string body)
    {
        _logger.EmailNotSent(from, to, subject);
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public Task SendMessageAsync(string from, string to, string subject, string body, IEnumerable<EmailAttachment>? attachments)
    {
        // Attachments are accepted but not logged.
        _logger.EmailNotSent(from, to, subject);
        return Task.CompletedTask;
    }

    /// <inheritdoc />
    public Task SendMessageAsync(string from, string to, string? cc, string? bcc, string subject, string body, IEnumerable<EmailAttachment>? attachments)
    {
        // Cc and Bcc are not logged, and only the To address appears.
        _logger.EmailNotSent(from, to, subject);
        return Task.CompletedTask;
    }
}
