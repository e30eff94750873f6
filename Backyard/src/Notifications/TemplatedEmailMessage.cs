namespace Backyard.Notifications;

/// <summary>
/// Письмо с шаблоном значений по умолчанию.
/// </summary>
public class TemplatedEmailMessage : TemplatedEmailMessage<Dictionary<string, object>?>;

/// <summary>
/// Письмо с шаблоном.
/// </summary>
/// <typeparam name="T">Тип переменных шаблона.</typeparam>
public class TemplatedEmailMessage<T>
{
    /// <summary>
    /// Кому.
    /// </summary>
    public required string To { get; set; }

    /// <summary>
    /// От кого.
    /// </summary>
    public string? From { get; set; }
    
    /// <summary>
    /// Вложения.
    /// </summary>
    public List<EmailAttachment>? Attachments { get; set; }
    
    /// <summary>
    /// Значения переменных шаблона.
    /// </summary>
    public T? TemplateVariables { get; set; }
    
    /// <summary>
    /// Идентификатор шаблона сообщения.
    /// </summary>
    public required string TemplateId { get; set; }
    
    /// <summary>
    /// Имя кампании.
    /// </summary>
    public string? Campaign { get; set; }
}
