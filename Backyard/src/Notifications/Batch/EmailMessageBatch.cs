using System.ComponentModel.DataAnnotations;
using Backyard.Notifications.Batch.Base;

namespace Backyard.Notifications.Batch;

/// <summary>
/// Пакет писем.
/// </summary>
[Serializable]
public class EmailMessageBatch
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
    /// Получатели.
    /// </summary>
    [Required]
    public required RecipientData[] RecipientData { get; set; }
    
    /// <summary>
    /// От кого.
    /// </summary>
    [Required]
    public string From { get; set; } = null!;

    /// <summary>
    /// Имя кампании.
    /// </summary>
    public string? Campaign { get; set; }

    /// <summary>
    /// Вложения.
    /// </summary>
    public List<EmailAttachment>? Attachments { get; set; }
}
