/*
 * Returns a fixed calendar date combined with the current UTC time of day, which is read from the
 * system clock on each call.
 */
namespace Backyard.DateTimeProviding.Strategies;

/// <summary>
/// Стратегия, которая возвращает указанную дату и время хоста
/// </summary>
[Obsolete("Используйте Backyard.DateTimeProviding.ManualTimeProvider. Будет убрано в v4")]
public class ManualDateStrategy : IDateTimeStrategy
{
	private readonly DateTime _date;

	/// <summary>
	/// Создаёт стратегию - возвращает текущее время и указанную дату
	/// </summary>
	public ManualDateStrategy(int year, int month, int day)
	{
		// Midnight of the given date, with Kind Unspecified. An invalid year, month or day throws
		// ArgumentOutOfRangeException.
		_date = new DateTime(year, month, day);
	}

	/// <summary>
	/// Указанная дата и текущее время системы
	/// </summary>
	public DateTime DateTime => _date.Add(TimeProvider.System.GetUtcNow().UtcDateTime.TimeOfDay);
}
