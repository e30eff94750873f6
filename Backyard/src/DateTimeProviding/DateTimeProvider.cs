/*
 * Returns the current time from a replaceable strategy, either as is or converted into a given
 * time zone. The default strategy reads the system clock in UTC, and the strategy can be swapped
 * while the provider is in use.
 */
using Backyard.DateTimeProviding.Strategies;

namespace Backyard.DateTimeProviding;

/// <summary>
/// Фабрика даты и времени
/// </summary>
[Obsolete("Используйте System.TimeProvider. Получайте UTC-время через GetUtcNow(). Будет убрано в v4")]
public class DateTimeProvider : IDateTimeProvider
{
	private IDateTimeStrategy _dateTimeStrategy;

	/// <summary>
	/// Создёт фабрику дат, которая возвращает дату и время хоста
	/// </summary>
	public DateTimeProvider() : this(new DefaultDateTimeStrategy())
	{
	}

	/// <summary>
	/// Создаёт фабрику дат с указанной стратегией возврата
	/// </summary>
	/// <param name="dateTimeStrategy"></param>
	public DateTimeProvider(IDateTimeStrategy dateTimeStrategy)
	{
		_dateTimeStrategy = dateTimeStrategy;
	}

	/// <summary>
	/// Стратегия получения даты и времени
	/// </summary>
	public IDateTimeStrategy DateTimeStrategy
	{
		get => _dateTimeStrategy;
		// Null is rejected. Interlocked.Exchange swaps the reference atomically, so concurrent
		// GetCurrent calls see either the old strategy or the new one.
		set => Interlocked.Exchange(ref _dateTimeStrategy, value ?? throw new ArgumentNullException(nameof(value)));
	}

	/// <inheritdoc />
	public DateTime GetCurrent()
	{
		return _dateTimeStrategy.DateTime;
	}

	/// <inheritdoc />
	public DateTime GetCurrent(TimeZoneInfo timeZoneInfo)
	{
		// ConvertTimeFromUtc treats the strategy's value as UTC and throws if its Kind is Local.
		// Unspecified values, such as those from ManualDateStrategy, are taken as UTC.
		return TimeZoneInfo.ConvertTimeFromUtc(_dateTimeStrategy.DateTime, timeZoneInfo);
	}
}
