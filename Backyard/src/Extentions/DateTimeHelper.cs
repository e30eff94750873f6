/*
 * Older date helpers: sequences of whole days between two midnight values, and the first and last
 * day of a month.
 */
using System.Diagnostics.CodeAnalysis;

namespace Backyard.Extentions;

[ExcludeFromCodeCoverage]
[Obsolete("Стоит использовать аналогичные методы из других классов. Будет убрано в v4")]
public static class DateTimeHelper
{
    /// <summary>
    /// Appends to as the last element, so equal dates yield that single date.
    /// </summary>
    [Obsolete("Стоит использовать DateTime.Sequence после обновления на .net10. Будет убрано в v4")]
    public static IEnumerable<DateTime> GetDatesSegment(DateTime from, DateTime to) => 
        GetDatesRightHalfOpenInterval(from, to).Append(to);

    [Obsolete("Стоит использовать DateTime.Sequence после обновления на .net10. Будет убрано в v4")]
    public static IEnumerable<DateTime> GetDatesRightHalfOpenInterval(DateTime from, DateTime to)
    {
        // Any time of day, even one tick past midnight, throws, and it throws at call time because
        // the method is not an iterator.
        if (from.ContainsTime() || to.ContainsTime())
        {
            throw new ArgumentException($"Arguments {nameof(from)}: {from} and {nameof(to)}: {to} should not contain time");
        }
        
        // Counts up from from and excludes to, so dates 3 days apart give from, from+1 and from+2.
        // When from is later, the sequence counts down and still excludes to, and equal dates give
        // nothing.
        return from <= to
            ? Enumerable.Range(0, (to - from).Days)
                .Select(i => from.AddDays(i))
            : Enumerable.Range(0, (from - to).Days)
                .Select(i => from.AddDays(-i));
    }

    [Obsolete("Стоит использовать аналогичный метод из пакета Backyard.Extensions. Будет убрано в v4")]
    public static (DateTime Start, DateTime End) GetMonthBounds(int year, int month)
    {
        var start = new DateTime(year, month, 1);
        // End is the last day of the month at midnight, not the end of that day.
        var end = new DateTime(year, month, DateTime.DaysInMonth(year, month));

        return (start, end);
    }
    
    private static bool ContainsTime(this DateTime dateTime) => 
        dateTime.Ticks % TimeSpan.TicksPerDay > 0;
}
