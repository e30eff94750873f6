namespace Backyard.Notifications;

using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Детальная информация о результатах отправки.
/// </summary>
public sealed class SentMessageInfo
{
    private readonly bool _isSuccess;

    private SentMessageInfo(string recipientAddress, bool isSuccess)
    {
        RecipientAddress = recipientAddress;
        _isSuccess = isSuccess;
    }

    /// <summary>
    /// Адрес получателя.
    /// </summary>
    public string RecipientAddress { get; }

    /// <summary>
    /// Сообщение успешно отправлено.
    /// </summary>
    [MemberNotNullWhen(false, nameof(ErrorMessage))]
    public bool IsSuccess => _isSuccess;

    /// <summary>
    /// Сообщение об ошибке.
    /// </summary>
    public string? ErrorMessage { get; private init; }

    /// <summary>
    /// Создает экземпляр <see cref="SentMessageInfo"/> с положительным результатом.
    /// </summary>
    /// <param name="recipientAddress">Адрес получателя.</param>
    /// <returns>Экземпляр <see cref="SentMessageInfo"/> положительным результатом.</returns>
    public static SentMessageInfo Success(string recipientAddress)
        => new(recipientAddress, true);

    /// <summary>
    /// Создает экземпляр <see cref="SentMessageInfo"/> с отрицательным результатом и сообщением об ошибке.
    /// </summary>
    /// <param name="recipientAddress">Адрес получателя.</param>
    /// <param name="errorMessage">Сообщение об ошибке.</param>
    /// <returns>Экземпляр <see cref="SentMessageInfo"/> с отрицательным результатом.</returns>
    public static SentMessageInfo Failed(string recipientAddress, string errorMessage)
        => new(recipientAddress, false)
        {
            ErrorMessage = errorMessage
        };

    /// <inheritdoc />
    public override bool Equals(object? obj)
    {
        if (obj is SentMessageInfo info)
        {
            return Equals(info);
        }

        return false;
    }

    /// <inheritdoc />
    public override int GetHashCode() => HashCode.Combine(RecipientAddress, IsSuccess);

    private bool Equals(SentMessageInfo info)
        => info.RecipientAddress == RecipientAddress
           && info.IsSuccess == IsSuccess;
}
