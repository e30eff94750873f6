/*
 * Defines XmlSerializer models for CalDAV XML elements and the extension methods that cross
 * between them and Ical.Net events. Outgoing data goes from calendar events through
 * ToCalDavCalendar, which builds one item per event holding its path, an OK status and its
 * iCalendar text, and then through ToCalDavCalendarXDocument, which writes that model as an XML
 * string. Incoming data goes the other way: an XElement holding a calendar-query is turned into a
 * CalDavCalendarFilter by ToCalDavCalendarFilter, which throws if the root element does not match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Ical.Net;
using Ical.Net.Serialization;
using Microsoft.Exchange.WebServices.Data;

#nullable disable

namespace CalDAV.CalDAVContract;

/// <remarks />
[Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn:ietf:params:xml:ns:caldav")]
[System.Xml.Serialization.XmlRootAttribute("calendar-free-busy-set", Namespace = "urn:ietf:params:xml:ns:caldav", IsNullable = false)]
public class CalendarFreeBusy
{
    /// <remarks />
    [System.Xml.Serialization.XmlElementAttribute(Namespace = "DAV:")]
    public string href { get; set; }
}

/// <remarks />
[Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn:ietf:params:xml:ns:caldav")]
[System.Xml.Serialization.XmlRootAttribute("schedule-calendar-transp", Namespace = "urn:ietf:params:xml:ns:caldav", IsNullable = false)]
public class CalendarTransp
{
    /// <remarks />
    public object transparent { get; set; }
}

/// <remarks />
[Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn:ietf:params:xml:ns:caldav")]
[System.Xml.Serialization.XmlRootAttribute("schedule-default-calendar-URL", Namespace = "urn:ietf:params:xml:ns:caldav", IsNullable = false)]
public class DefaultCalendarURL
{
    /// <remarks />
    [System.Xml.Serialization.XmlElementAttribute(Namespace = "DAV:")]
    public string href { get; set; }
}

/// <summary>
/// Root "calendar-query" in the CalDAV namespace; "prop" is read from the DAV: namespace, while
/// "filter" has no namespace of its own and so stays in the CalDAV namespace.
/// </summary>
[Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "urn:ietf:params:xml:ns:caldav")]
[System.Xml.Serialization.XmlRoot("calendar-query", Namespace = "urn:ietf:params:xml:ns:caldav", IsNullable = false)]
public class CalDavCalendarFilter
{
    [System.Xml.Serialization.XmlElement("prop", typeof(Prop), Namespace = "DAV:")]
    public Prop RootProp { get; set; }

    [System.Xml.Serialization.XmlElement("filter", typeof(CalendarQueryFilter))]
    public CalendarQueryFilter Filter { get; set; }
}

/// <summary>
/// Children default to the DAV: namespace, except "calendar-data", which is mapped back to the
/// CalDAV namespace.
/// </summary>
[Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "DAV:")]
[System.Xml.Serialization.XmlRoot(Namespace = "DAV:", IsNullable = false)]
public class Prop
{
    [System.Xml.Serialization.XmlElement("getetag")]
    public Tag Tag { get; set; }

    [System.Xml.Serialization.XmlElement("href")]
    public Href Href { get; set; }

    [System.Xml.Serialization.XmlElement("calendar-data", typeof(CalendarData), Namespace = "urn:ietf:params:xml:ns:caldav")]
    public CalendarData CalendarData { get; set; }
}

[Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "urn:ietf:params:xml:ns:caldav")]
[System.Xml.Serialization.XmlRoot("calendar-data", Namespace = "urn:ietf:params:xml:ns:caldav", IsNullable = false)]
public class CalendarData
{
    /// <summary>
    /// The "expand" child of calendar-data fills Recurrence; when it is absent the property stays
    /// null.
    /// </summary>
    [System.Xml.Serialization.XmlElement("expand")]
    public Recurrence Recurrence { get; set; }
}

[Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "urn:ietf:params:xml:ns:caldav")]
public class Recurrence
{
    /// <summary>
    /// Start and End are kept as the raw attribute strings; nothing here parses or checks them as
    /// dates.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("start")]
    public string Start { get; set; }

    [System.Xml.Serialization.XmlAttribute("end")]
    public string End { get; set; }
}

[Serializable]
[System.ComponentModel.DesignerCategory("code")]
[System.Xml.Serialization.XmlType(AnonymousType = true, Namespace = "urn:ietf:params:xml:ns:caldav")]
public class TimeRange
{
    /// <summary>
    /// Same attribute shape as Recurrence, with start and end kept as unparsed strings.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("start")]
    public string Start { get; set; }

    [System.Xml.Serialization.XmlAttribute("end")]
    public string End { get; set; }
}

/// <summary>
/// Provides extension methods for CalDAV handling.
/// </summary>
internal static class CalDavExtensions
{
    /// <summary>
    /// Converts a collection of CalendarEvents into a CalDav compatible multistatus response model.
    /// </summary>
    /// <param name="calendarEvents">The collection of CalendarEvents to serialize.</param>
    public static CalDavCalendar ToCalDavCalendar(this IEnumerable<Ical.Net.CalendarComponents.CalendarEvent> calendarEvents)
    {
        // ToArray runs the projection at once, so every event is serialized here. Href keeps only
        // the URL's path, dropping the scheme, host and query; a null Url throws
        // NullReferenceException. Status is the enum name "OK", not the number 200.
        return new CalDavCalendar
        {
            ItemList = calendarEvents.Select(item =>
                new Item
                {
                    Href = new Uri(item.Url.ToString()).AbsolutePath,
                    ItemState = new ItemState { Status = HttpStatusCode.OK.ToString(), Value = new CalDavItem { CalendarData = item.Serialized() } }
                })
                .ToArray()
        };
    }

    public static string ToCalDavCalendarXDocument(this CalDavCalendar calDavCalendar)
    {
        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(CalDavCalendar));
        using var stringWriter = new Utf8StringWriter();
        // The XmlWriter is disposed before the text is read, which flushes its buffered output
        // into stringWriter; reading the text earlier could return a truncated document.
        using (var writer = XmlWriter.Create(stringWriter, new XmlWriterSettings { Encoding = System.Text.Encoding.UTF8 }))
        {
            serializer.Serialize(writer, calDavCalendar);
        }

        return stringWriter.ToString();
    }

    public static string Serialized(this Ical.Net.CalendarComponents.CalendarEvent calendarEvent)
    {
        var serializer = new CalendarSerializer();
        // Wrapping the event in a fresh Calendar makes the output a complete calendar object
        // holding exactly this one event.
        var calendar = new Ical.Net.Calendar();
        calendar.Events.Add(calendarEvent);
        return serializer.SerializeToString(calendar);
    }
}

internal static class CalDavFilterExtensions
{
    public static CalDavCalendarFilter ToCalDavCalendarFilter(this XElement filter)
    {
        var serializer = new System.Xml.Serialization.XmlSerializer(typeof(CalDavCalendarFilter));
        // Adding an XML declaration and wrapping the element in a document gives the serializer a
        // full document to read through CreateReader.
        var document = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), filter);
        using var reader = document.CreateReader();
        // CanDeserialize checks only that the root element is calendar-query in the CalDAV
        // namespace. The same reader is then passed to Deserialize.
        if (!serializer.CanDeserialize(reader))
            throw new ServiceXmlDeserializationException("Не удалось десириализовать фильтр");

        return (CalDavCalendarFilter)serializer.Deserialize(reader);
    }
}
