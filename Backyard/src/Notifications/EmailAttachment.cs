namespace Backyard.Notifications;

/// <summary>
/// Вложение в письмо.
/// </summary>
public class EmailAttachment
{
    /// <summary>
    /// Имя файла.
    /// </summary>
    public string? FileName { get; set; }

    /// <summary>
    /// Идентификатор контента вложения.
    /// </summary>
    public string? ContentId { get; set; }

    /// <summary>
    /// Содержимое вложения.
    /// </summary>
    public byte[]? Bytes { get; set; }
}
