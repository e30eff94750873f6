namespace Backyard.Notifications;

/// <summary>
/// Расписание рассылки СМС-сообщения.
/// </summary>
public class SmsSchedule
{
    // ReSharper disable once InconsistentNaming
    private static readonly TimeSpan DefaultStartTime = TimeSpan.FromHours(7);

    // ReSharper disable once InconsistentNaming
    private static readonly TimeSpan DefaultEndTime = TimeSpan.FromHours(24);

    /// <summary>
    /// Расписание для Екатеринбурга.
    /// </summary>
    public static SmsSchedule Ekaterinburg => new()
    {
        Begin = DefaultStartTime,
        End = DefaultEndTime,
        UtcOffset = TimeSpan.FromHours(5)
    };

    /// <summary>
    /// Расписание для Москвы.
    /// </summary>
    public static SmsSchedule Moscow => new()
    {
        Begin = DefaultStartTime,
        End = DefaultEndTime,
        UtcOffset = TimeSpan.FromHours(3)
    };

    /// <summary>
    /// Получить стандартное расписание для указанного UTC смещения.
    /// </summary>
    /// <param name="utcOffset">Смещение относительно UTC в часах.</param>
    /// <returns>Стандартное расписание.</returns>
    public static SmsSchedule GetForUtcOffset(int utcOffset)
    {
        return new SmsSchedule
        {
            Begin = DefaultStartTime,
            End = DefaultEndTime,
            UtcOffset = TimeSpan.FromHours(utcOffset)
        };
    }

    /// <summary>
    /// Начало интервала отправки.
    /// </summary>
    public TimeSpan Begin { get; set; }

    /// <summary>
    /// Конец интервала отправки.
    /// </summary>
    public TimeSpan End { get; set; }

    /// <summary>
    /// Зона времени, к которой относится интервал.
    /// </summary>
    public TimeSpan UtcOffset { get; set; }
}
