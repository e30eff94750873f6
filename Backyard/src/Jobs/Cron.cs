/*
 * Builds five-field cron expressions paired with a time zone. An expression comes either from a
 * caller's string, which is checked only for its field count, or from factory methods that fill
 * the chosen fields with numbers and leave the rest as '*'. Factory overloads chain toward the
 * most specific one, each supplying zero for an omitted hour or minute, so Daily(3) ends as "0 3 *
 * * *". Values are never range-checked, and equality compares both the expression text and the
 * time zone.
 */
namespace Backyard.Jobs;

/// <summary> Cron расписание на русском 
/// - "0 */6 * * *" - С 00:00, каждые 6 часов
/// - "0 * * * *" - Каждый час
/// - "* * * * *" - Каждую минуту
/// - "* * * * *" - Каждую минуту
/// - "15,45 * * * *" - В 15 и 45 минут
/// - "0-15 * * * *" - С 00 до 15 минут
/// - "0 0 * * *" - Раз в день
/// - "0 3 * * 1-5" - Каждый день с понедельника по пятницу в 3 часа
/// - "0 3 * * 1-2" - Каждый понедельник и вторник в 3 часа
/// - "0 3 * * MON-FRI" - Каждый день с понедельника по пятницу в 3 часа
/// - "0 3,4,5,6 * * MON-FRI" - Каждый день с понедельника по пятницу в 3,4,5,6 часов
/// - "0 3,4,5,6 * * 1-5" - Каждый день с понедельника по пятницу в 3,4,5,6 часов
/// - "0 3 * * 1" - Каждый понедельник в 3 часа
/// - "0 3 1 * *" - Каждый 1 день месяца в 3 часа
/// - "0 18 1,2,3 * *" - Каждый 1, 2, 3 день месяца в 18 часов
/// - "0 18 1,2,3,4 * 1" - Каждый понедельник, 1, 2, 3, 4 день месяца в 18 часов
/// - "0 18 1,2,3,4 * mon" - Каждый понедельник, 1, 2, 3, 4 день месяца в 18 часов
/// - "0 18 1,2,3,4 * mon,wed" - Каждый понедельник, среду, 1, 2, 3, 4 день месяца в 18 часов
/// - "0 18 1 * mon,wed" - Каждый понедельник и среду в 18 часов
/// - "0 18 1 * 2-4" - Каждый вторник, среду и четверг в 18 часов
/// - "0 18 1 * mon-wed" - Каждый понедельник, вторник и среду в 18 часов
/// - "0 0 1 1 *" - Каждый год 1 января
/// - "0 5 * * 1#3" - Каждый третий понедельник месяца в 5 часов
/// - "0 0 1-7 * mon" - Первый понедельник месяца
///
/// Для указания конкретных дней:
/// DayOfWeek.Monday
/// DayOfWeek.Tuesday
/// DayOfWeek.Wednesday
/// DayOfWeek.Thursday
/// DayOfWeek.Friday
/// DayOfWeek.Saturday
/// DayOfWeek.Sunday
///
/// Символ * означает любой день.
///
/// Вы можете указать любое количество значений для каждого поля CRON выражения,
/// используя запятые для разделения значений. Например:
/// 0 9 * * monday,tuesday,wednesday
/// </summary>
public struct Cron : IEquatable<Cron>
{
    /// <summary>
    /// Any null part becomes '*' in its field, and a null time zone falls back to UTC; the field
    /// order is minute, hour, day, month, day of week.
    /// </summary>
    private Cron(int? minute = null, int? hour = null, int? day = null, int? month = null,
        DayOfWeek? dayOfWeek = null, TimeZoneInfo? timeZone = null)
    {
        TimeZone = timeZone ?? TimeZoneInfo.Utc;
        Value = CreateCronValue(minute, hour, day, month, dayOfWeek);
    }

    /// <summary>
    /// Stores the text exactly as given, so two expressions that differ only in spacing compare
    /// unequal.
    /// </summary>
    private Cron(string cronExpression, TimeZoneInfo? timeZone = null)
    {
        TimeZone = timeZone ?? TimeZoneInfo.Utc;
        Value = cronExpression;
    }

    public string Value { get; }

    public TimeZoneInfo TimeZone { get; }

    /// <summary> Собственные настроенные Выражения </summary>
    /// <param name="cronExpression">Шаблон выражения для выполнения периодической задачи</param>
    /// <param name="timeZone">Часовой пояс выполнения задачи</param>
    /// <returns> </returns>
    /// <exception cref="FormatException"> Укажите 5 полей выражения. </exception>
    public static Cron Create(string cronExpression, TimeZoneInfo? timeZone = null)
    {
        ArgumentNullException.ThrowIfNull(cronExpression);

        // Six slots let an extra field be detected: with more than five fields, Split puts the
        // remainder in the last slot and returns 6, which the check below rejects. Only the space
        // character separates fields, and runs of spaces are skipped by RemoveEmptyEntries.
        Span<Range> expressionRanges = stackalloc Range[6];
        var numberOfExpressions = cronExpression.AsSpan()
            .Split(expressionRanges, ' ', StringSplitOptions.RemoveEmptyEntries);

        // Only the count is checked, so field contents such as "1#3" or "MON-FRI" pass through as
        // written.
        if (numberOfExpressions != 5)
        {
            var errorMessage =
                $"Cron expression incorrect. A CRON expression is a string comprising 5 fields separated by white space, but {numberOfExpressions} was given";
            throw new FormatException(errorMessage);
        }

        return new Cron(cronExpression, timeZone);
    }

    /// <summary>
    /// Yields "* * * * *" in UTC; this factory takes no time zone.
    /// </summary>
    public static Cron Minutely()
    {
        return new Cron(CreateCronValue());
    }

    /// <summary> Запускать каждый час </summary>
    public static Cron Hourly()
    {
        return Hourly(minute: 0);
    }

    /// <summary> Запускать каждый час в определенном минуте </summary>
    public static Cron Hourly(int minute)
    {
        // Hourly(15) gives "15 * * * *" in UTC.
        return new Cron(minute);
    }

    /// <summary> Запускать один раз в день </summary>
    public static Cron Daily(TimeZoneInfo? timezone = null)
    {
        return Daily(hour: 0, timezone);
    }

    /// <summary> Запускать один раз в день в определенном часе</summary>
    public static Cron Daily(int hour, TimeZoneInfo? timezone = null)
    {
        return Daily(hour, minute: 0, timezone);
    }

    public static Cron Daily(int hour, int minute, TimeZoneInfo? timeZone = null)
    {
        // Daily(3, 30) gives "30 3 * * *".
        return new Cron(minute, hour, timeZone: timeZone);
    }

    public static Cron Weekly(TimeZoneInfo? timeZone = null)
    {
        return Weekly(DayOfWeek.Monday, timeZone);
    }

    public static Cron Weekly(DayOfWeek dayOfWeek, TimeZoneInfo? timeZone = null)
    {
        return Weekly(dayOfWeek, hour: 0, timeZone);
    }

    public static Cron Weekly(DayOfWeek dayOfWeek, int hour, TimeZoneInfo? timeZone = null)
    {
        return Weekly(dayOfWeek, hour, minute: 0, timeZone);
    }

    public static Cron Weekly(DayOfWeek dayOfWeek, int hour, int minute, TimeZoneInfo? timeZone = null)
    {
        // The DayOfWeek enum is written as its integer, with Sunday as 0, so
        // Weekly(DayOfWeek.Friday, 9) gives "0 9 * * 5" and Weekly() gives "0 0 * * 1".
        return new Cron(minute, hour, dayOfWeek: dayOfWeek, timeZone: timeZone);
    }

    public static Cron Monthly(TimeZoneInfo? timeZone = null)
    {
        return Monthly(day: 1, timeZone);
    }

    public static Cron Monthly(int day, TimeZoneInfo? timeZone = null)
    {
        return Monthly(day, hour: 0, timeZone);
    }

    public static Cron Monthly(int day, int hour, TimeZoneInfo? timeZone = null)
    {
        return Monthly(day, hour, minute: 0, timeZone);
    }

    public static Cron Monthly(int day, int hour, int minute, TimeZoneInfo? timeZone = null)
    {
        // Monthly(15, 8) gives "0 8 15 * *"; a day beyond a month's length is not rejected.
        return new Cron(minute, hour, day, timeZone: timeZone);
    }

    public static Cron Yearly(TimeZoneInfo? timeZone = null)
    {
        return Yearly(month: 1, timeZone);
    }

    public static Cron Yearly(int month, TimeZoneInfo? timeZone = null)
    {
        return Yearly(month, day: 1, timeZone);
    }

    public static Cron Yearly(int month, int day, TimeZoneInfo? timeZone = null)
    {
        return Yearly(month, day, hour: 0, timeZone);
    }

    public static Cron Yearly(int month, int day, int hour, TimeZoneInfo? timeZone = null)
    {
        return Yearly(month, day, hour, minute: 0, timeZone);
    }

    public static Cron Yearly(int month, int day, int hour, int minute, TimeZoneInfo? timeZone = null)
    {
        // Yearly(12, 25, 6, 30) gives "30 6 25 12 *", and Yearly() gives "0 0 1 1 *".
        return new Cron(minute, hour, day, month, timeZone: timeZone);
    }

    public static Cron Never()
    {
        // Resolves to "0 0 31 2 *" in UTC, the 31st of February, a date the calendar never
        // contains.
        return Yearly(2, 31);
    }

    private static string CreateCronValue(int? minute = null, int? hour = null, int? day = null, int? month = null,
        DayOfWeek? dayOfWeek = null)
    {
        // The day of week is cast to int? so ToCronValue treats it like the other fields.
        return $"{ToCronValue(minute)} {ToCronValue(hour)} {ToCronValue(day)} {ToCronValue(month)} {ToCronValue((int?)dayOfWeek)}";
    }

    private static string ToCronValue(int? value)
    {
        // A present value prints as its number and a missing one prints as '*'.
        return value.HasValue ? value.ToString()! : "*";
    }

    public bool Equals(Cron other)
    {
        // Both parts must match, so the same expression text in two different zones gives two
        // distinct schedules.
        return Value == other.Value && Equals(TimeZone, other.TimeZone);
    }

    public override bool Equals(object? obj)
    {
        return obj is Cron other && Equals(other);
    }

    public override int GetHashCode()
    {
        // Hashes the same two members that Equals compares, so equal values always share a hash.
        return HashCode.Combine(TimeZone, Value);
    }

    public static bool operator ==(Cron left, Cron right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(Cron left, Cron right)
    {
        return !left.Equals(right);
    }
}
