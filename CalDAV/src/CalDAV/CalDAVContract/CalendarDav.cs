// ReSharper disable once CheckNamespace

namespace CalDAV.CalDAVContract;

public static class CalDavHeaders
{
    /// <summary>Opaque entity tag of a resource (e.g., used for optimistic concurrency).</summary>
    public static string ETag = "ETag";

    /// <summary>References the specified entity tag.</summary>
    public static string IfMatch = "If-Match";

    /// <summary>Opaque representation of changes within calendar collections, which can be used for differential synchronization.</summary>
    public static string CTag = "CTag";
}

/// <summary>
/// MIME content type used by CalDAV for the calendar-data (which contains iCalendar objects or parts of them).
/// </summary>
public static class CalDavContentType
{
    public static string ICalendar = "text/calendar";
}
