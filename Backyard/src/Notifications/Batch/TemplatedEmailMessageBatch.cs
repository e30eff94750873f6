using Backyard.Notifications.Batch.Base;

namespace Backyard.Notifications.Batch;

/// <summary>
/// Письмо с заранее определенным шаблоном письма для отправления нескольким получателям.
/// </summary>
public class TemplatedEmailMessageBatch : TemplatedEmailMessageBatch<Dictionary<string, object?>>;

/// <summary>
/// Письмо с заранее определенным шаблоном письма для отправления нескольким получателям.
/// </summary>
/// <typeparam name="T">Тип переменных шаблона.</typeparam>
public class TemplatedEmailMessageBatch<T> : TemplatedEmailMessageBatch<T, Dictionary<string, object?>>;

/// <summary>
/// Письмо с заранее определенным шаблоном письма для отправления нескольким получателям.
/// </summary>
/// <typeparam name="TDefaultVariables">Тип переменных для всего письма.</typeparam>
/// <typeparam name="TPersonalVariables">Тип переменных для отдельного получателя.</typeparam>
public class TemplatedEmailMessageBatch<TDefaultVariables, TPersonalVariables>
{
    /// <summary>
    /// Информация об отправке письма каждому получателю в пакете.
    /// </summary>
    public required TemplatedEmailRecipientData<TPersonalVariables>[] RecipientData { get; set; }

    /// <summary>
    /// От кого.
    /// </summary>
    public string From { get; set; } = null!;

    /// <summary>
    /// Вложения.
    /// </summary>
    public List<EmailAttachment>? Attachments { get; set; }

    /// <summary>
    /// Переменные шаблона, общие для всех сообщений.
    /// </summary>
    public TDefaultVariables? DefaultTemplateVariables { get; set; }

    /// <summary>
    /// Идентификатор шаблона.
    /// </summary>
    public required string TemplateId { get; set; }

    /// <summary>
    /// Имя кампании.
    /// </summary>
    public string? Campaign { get; set; }
}
