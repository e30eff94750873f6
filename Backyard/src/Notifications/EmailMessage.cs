namespace Backyard.Notifications;

/// <summary>
/// Письмо.
/// </summary>
public class EmailMessage
{
    /// <summary>
    /// Тело письма.
    /// </summary>
    public required string Body { get; set; }

    /// <summary>
    /// Тема письма.
    /// </summary>
    public required string Subject { get; set; }

    /// <summary>
    /// Кому.
    /// </summary>
    public required string To { get; set; }

    /// <summary>
    /// От кого.
    /// </summary>
    public string? From { get; set; }

    /// <summary>
    /// Копия для.
    /// </summary>
    public string? Cc { get; set; }

    /// <summary>
    /// Скрытая копия для.
    /// </summary>
    public string? Bcc { get; set; }

    /// <summary>
    /// Имя кампании.
    /// </summary>
    public string? Campaign { get; set; }

    /// <summary>
    /// Вложения.
    /// </summary>
    public List<EmailAttachment>? Attachments { get; set; }
}
