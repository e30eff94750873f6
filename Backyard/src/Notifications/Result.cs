using System.Diagnostics.CodeAnalysis;

namespace Backyard.Notifications;

/// <summary>
/// Результат операции.
/// </summary>
/// <typeparam name="T">Детальная информация о результате выполнения.</typeparam>
public sealed class Result<T>
    where T : class
{
    private readonly bool _isSuccess;

    private Result(T? sentInfo, bool isSuccess)
    {
        SentInfo = sentInfo;
        _isSuccess = isSuccess;
    }

    /// <summary>
    /// Детальная информация о результате выполнения.
    /// </summary>
    public T? SentInfo { get; }

    /// <summary>
    /// Ошибка выполнения.
    /// </summary>
    [MemberNotNullWhen(false, nameof(ErrorMessage))]
    public bool IsSuccess => _isSuccess;

    /// <summary>
    /// Была ли проведена операция с ошибкой для какой-либо группы получателей.
    /// </summary>
    [MemberNotNullWhen(true, nameof(ErrorMessage))]
    public bool IsFaulted => !IsSuccess;

    /// <summary>
    /// Сообщение об ошибке.
    /// </summary>
    public string? ErrorMessage { get; private init; }

    /// <summary>
    /// Создает экземпляр <see cref="Result{T}"/> с успешным результатом без детальной информации.
    /// </summary>
    /// <returns>Экземпляр <see cref="Result{T}"/>.</returns>
    public static Result<T> Success()
    {
        return new Result<T>(default, true);
    }

    /// <summary>
    /// Создает экземпляр <see cref="Result{T}"/> с успешным результатом и детальной информацией.
    /// </summary>
    /// <param name="details">Детальная информация о результате выполнения.</param>
    /// <returns>Экземпляр <see cref="Result{T}"/>.</returns>
    public static Result<T> Success(T details)
    {
        return new Result<T>(details, true);
    }

    /// <summary>
    /// Создает экземпляр <see cref="Result{T}"/> с неуспешным результатом и без детальной информации.
    /// </summary>
    /// <param name="error">Ошибка выполнения.</param>
    /// <returns>Экземпляр <see cref="Result{T}"/>.</returns>
    public static Result<T> Error(string error)
    {
        return new Result<T>(default, false)
        {
            ErrorMessage = error
        };
    }

    /// <summary>
    /// Создает экземпляр <see cref="Result{T}"/> с неуспешным результатом и детальной информацией.
    /// </summary>
    /// <param name="details">Детальная информация о результате выполнения.</param>
    /// <param name="error">Ошибка выполнения.</param>
    /// <returns>Экземпляр <see cref="Result{T}"/>.</returns>
    public static Result<T> Error(T details, string error)
    {
        return new Result<T>(details, false)
        {
            ErrorMessage = error
        };
    }
}
