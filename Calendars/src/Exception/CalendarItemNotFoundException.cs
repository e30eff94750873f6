namespace Calendars.Exception;

/// <summary>
/// Not found element in server
/// </summary>
public class CalendarItemNotFoundException : CalendarException
{
    public CalendarItemNotFoundException(string message, System.Exception? innerException = default)
        : base(message, innerException)
    {
    }

}
