using System.Diagnostics.CodeAnalysis;

namespace Backyard.Locking;

/// <summary>
/// Реализация вызывающая исключение при попытке создать распределеннную блокировку.
/// По умолчанию Backyard не содержит бэкэнд для распределенных блокировок.
/// </summary>
[ExcludeFromCodeCoverage]
internal class NoOpDistributedLockFactory : IDistributedLockFactory
{
    public Task<LockObject> CreateLockAsync(string key, TimeSpan? timeout = null)
    {
        throw new NotSupportedException("Для использования распределенных блокировок подключите соответствующую реализацию");
    }
}
