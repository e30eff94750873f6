/*
 * Older extension converting .NET day-of-week numbering, which starts at Sunday as 0, to a
 * Monday-based index.
 */
using System.Diagnostics.CodeAnalysis;

namespace Backyard.Extentions;

[ExcludeFromCodeCoverage]
[Obsolete("Стоит использовать аналогичный класс из пакета Backyard.Extensions. Будет убрано в v4")]
public static class DayOfWeekExtensions
{
    /// <summary> Номер дня недели в порядке ISO 8601, начиная с нуля (понедельник - 0, воскресенье - 6)</summary>
    [Obsolete("Стоит использовать аналогичный метод из пакета Backyard.Extensions. Будет убрано в v4")]
    public static int ToISO(this DayOfWeek dayOfWeek)
    {
        // Adding 6 modulo 7 moves Sunday from 0 to 6 and Monday from 1 to 0.
        return ((int) dayOfWeek + 6) % 7;
    }
}
