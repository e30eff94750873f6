namespace Backyard.Notifications.Batch.Base;

/// <summary>
/// Информация об отправке письма каждому получателю в пакете.
/// </summary>
public class RecipientData
{
    /// <summary>
    /// Адрес получателя.
    /// </summary>
    public required string To { get; set; }
}

/// <summary>
/// Информация об отправке письма каждому получателю в пакете.
/// </summary>
public class TemplatedEmailRecipientData : TemplatedEmailRecipientData<Dictionary<string, object?>>;

/// <summary>
/// Информация об отправке письма каждому получателю в пакете.
/// </summary>
/// <typeparam name="T">Тип переменных шаблона.</typeparam>
public class TemplatedEmailRecipientData<T>
{
    /// <summary>
    /// Переменные шаблона для получателя.
    /// </summary>
    public T? TemplateVariables { get; set; }

    /// <summary>
    /// Адрес получателя.
    /// </summary>
    public required string To { get; set; }
}
