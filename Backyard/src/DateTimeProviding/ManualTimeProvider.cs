/*
 * A TimeProvider whose clock moves only when told: SetUtcNow jumps the wall-clock time, and
 * Advance moves both the wall clock and the timestamp counter. Both values are stored as tick
 * counts and read and written with Interlocked, so one thread can drive the clock while others
 * read it.
 */
namespace Backyard.DateTimeProviding;

/// <summary>
/// Управляемый поставщик времени для тестов и демонстрационных сценариев
/// </summary>
public sealed class ManualTimeProvider : TimeProvider
{
	private long _utcTicks;
	/// <summary>
	/// Timestamps are kept in TimeSpan ticks to match TimestampFrequency, so elapsed time computed
	/// between two timestamps equals the total passed to Advance.
	/// </summary>
	private long _timestamp;

	/// <summary>
	/// Создаёт провайдера времени с начальным UTC-временем
	/// </summary>
	public ManualTimeProvider(DateTime utcNow) : this(new DateTimeOffset(NormalizeUtc(utcNow)))
	{
	}

	/// <summary>
	/// Создаёт провайдера времени с начальным UTC-временем
	/// </summary>
	public ManualTimeProvider(DateTimeOffset utcNow)
	{
		_utcTicks = utcNow.UtcDateTime.Ticks;
		// The timestamp starts equal to the UTC ticks but is a separate counter from then on.
		_timestamp = utcNow.UtcDateTime.Ticks;
	}
	
	#region Shortcut

	/// <summary>
	/// UTC-представление текущего времени
	/// </summary>
	public DateTime UtcDateTime => GetUtcNow().UtcDateTime;

	#endregion

	/// <inheritdoc />
	public override long TimestampFrequency => TimeSpan.TicksPerSecond;

	/// <inheritdoc />
	public override DateTimeOffset GetUtcNow()
	{
		return new DateTimeOffset(Interlocked.Read(ref _utcTicks), TimeSpan.Zero);
	}

	/// <inheritdoc />
	public override long GetTimestamp()
	{
		return Interlocked.Read(ref _timestamp);
	}

	/// <summary>
	/// Устанавливает текущее UTC-время
	/// </summary>
	public void SetUtcNow(DateTime utcNow)
	{
		SetUtcNow(new DateTimeOffset(NormalizeUtc(utcNow)));
	}

	/// <summary>
	/// Устанавливает текущее UTC-время
	/// </summary>
	public void SetUtcNow(DateTimeOffset utcNow)
	{
		// Only the wall clock changes; the timestamp keeps its value. Setting the time back an
		// hour therefore does not make GetTimestamp go back.
		Interlocked.Exchange(ref _utcTicks, utcNow.UtcDateTime.Ticks);
	}

	/// <summary>
	/// Сдвигает текущее UTC-время
	/// </summary>
	public void Advance(TimeSpan duration)
	{
		// Both counters move by the same number of ticks, and a negative duration moves both
		// backwards.
		Interlocked.Add(ref _utcTicks, duration.Ticks);
		Interlocked.Add(ref _timestamp, duration.Ticks);
	}

	private static DateTime NormalizeUtc(DateTime dateTime)
	{
		// Local and Utc values are converted to UTC. Unspecified values are labelled UTC without
		// shifting, so 12:00 Unspecified stays 12:00 UTC.
		return dateTime.Kind != DateTimeKind.Unspecified
			? dateTime.ToUniversalTime()
			: DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
	}
}
