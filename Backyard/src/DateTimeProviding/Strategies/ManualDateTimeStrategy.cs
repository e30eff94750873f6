/*
 * Always returns one fixed moment by wrapping a ManualTimeProvider that nothing here ever advances
 * or resets.
 */
namespace Backyard.DateTimeProviding.Strategies;

/// <summary>
/// Стратегия, которая возвращает указанную дату и время
/// </summary>
[Obsolete("Используйте Backyard.DateTimeProviding.ManualTimeProvider. Будет убрано в v4")]
public class ManualDateTimeStrategy : IDateTimeStrategy
{
	private readonly ManualTimeProvider _timeProvider;

	/// <summary>
	/// Создаёт стратегию дат и времени - возвращает указанную дату и время
	/// </summary>
	/// <param name="dateTime"></param>
	public ManualDateTimeStrategy(DateTime dateTime)
	{
		// The provider normalises the value: Local is converted to UTC and Unspecified is taken as
		// UTC. The property then returns that UTC value.
		_timeProvider = new ManualTimeProvider(dateTime);
	}

	/// <summary>
	/// Указанная дата и время
	/// </summary>
	public DateTime DateTime => _timeProvider.UtcDateTime;
}
