namespace Backyard.DateTimeProviding.Strategies;

/// <summary>
/// Стратегия, которая возвращает дату и время на хост-машине
/// </summary>
[Obsolete("Используйте System.TimeProvider.System. Будет убрано в v4")]
public class DefaultDateTimeStrategy : IDateTimeStrategy
{
	/// <inheritdoc />
	public DateTime DateTime => TimeProvider.System.GetUtcNow().UtcDateTime;
}
