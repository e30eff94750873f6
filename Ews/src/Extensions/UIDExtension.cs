/*
 * Turns a Base64 event id back into the EWS UniqueId it encodes. Strings that fail a shape check
 * throw a bad-request exception.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using Calendars.Exception;

namespace Ews.Extensions;

public static class UIDExtension
{
    public static string ToUniqueId(this string eventId)
    {
        if (NotCorrect(eventId))
        {
            throw new CalendarBadRequestException("Неверный идентификатор встречи", null);
        }

        return Encoding.UTF8.GetString(Convert.FromBase64String(eventId));
    }

    public static bool NotCorrect(this string eventId)
    {
        // Length*6 divisible by 8 holds exactly when the length is a multiple of 4: 12 characters
        // pass, 10 fail. An empty string fails the regex.
        return (eventId.Length * 6) % 8 != 0 || !Regex.IsMatch(eventId, "^[a-zA-Z0-9+/=]+$");
    }
}
