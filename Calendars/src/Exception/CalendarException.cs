namespace Calendars.Exception;

/// <summary>
/// Exception for <see cref="Calendars"/>
/// </summary>
public class CalendarException : System.Exception
{
    public CalendarException(string message, System.Exception? innerException = default)
        : base(message, innerException)
    {
    }
}
