/*
 * Source-generated Warning messages that the no-op email, SMS and telemetry implementations write
 * instead of sending anything. SkipEnabledCheck is set on each one, so the generated method does
 * not first ask the logger whether Warning is enabled.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;

namespace Backyard;

/// <summary>
/// Определения сообщений логгера для модуля Notifications.
/// </summary>
[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements should be documented", Justification = "Generated")]
[SuppressMessage("ReSharper", "UnusedType.Global", Justification = "Generated")]
internal static partial class NotificationLoggerMessageDefinitions
{
    /// <summary>
    /// The batch publisher passes every recipient joined with commas as MailTo, so one entry covers
    /// the whole batch.
    /// </summary>
    [LoggerMessage(LogLevel.Warning, "Письмо от {MailFrom} к {MailTo} с темой {MailSubject} не отправлено, так как отправка электронных писем отключена.", SkipEnabledCheck = true)]
    public static partial void EmailNotSent(this ILogger logger, string mailFrom, string mailTo, string mailSubject);

    /// <summary>
    /// It takes no arguments, so the phone number and text are never recorded.
    /// </summary>
    [LoggerMessage(LogLevel.Warning, "Сообщения не будут отправляться, так как отправка СМС отключена.", SkipEnabledCheck = true)]
    public static partial void SmsNotSent(this ILogger logger);

    [LoggerMessage(LogLevel.Warning, "Не подключен модуль отправки телеметрии, телеметрия не отправляется.", SkipEnabledCheck = true)]
    public static partial void TelemetryNotSent(this ILogger logger);
    
    /// <summary>
    /// Same as EmailNotSent, but it reports the template identifier in place of a subject.
    /// </summary>
    [LoggerMessage(LogLevel.Warning, "Письмо от {MailFrom} к {MailTo} с шаблоном {MailTemplateId} не отправлено, так как отправка электронных писем отключена.", SkipEnabledCheck = true)]
    public static partial void TemplatedEmailNotSent(this ILogger logger, string mailFrom, string mailTo, string mailTemplateId);
}
