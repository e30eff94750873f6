/*
 * Converts a loaded EWS Appointment into an iCalendar CalendarEvent for one mailbox. Times and the
 * all-day flag map directly. The EWS item id is Base64-encoded to form both the event Uid and a
 * .ics path resolved against the base URL. Body, cancellation, subject, location, attendees and
 * organizer are copied only when present on the loaded item, so the output depends on which
 * property set was requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;
using Microsoft.Exchange.WebServices.Data;
using Attendee = Ical.Net.DataTypes.Attendee;

namespace Ews.Extensions;

internal static class AppointmentExtension
{
    private const string Folder = "calDAV";

    public static CalendarEvent ToCalendarEvent(this Appointment appointment, Uri baseUrl, string mailbox)
    {
        var result = new CalendarEvent
        {
            Start = new CalDateTime(appointment.Start, hasTime: !appointment.IsAllDayEvent),
            End = new CalDateTime(appointment.End, hasTime: !appointment.IsAllDayEvent),
            Uid = Convert.ToBase64String(Encoding.UTF8.GetBytes(appointment.Id.UniqueId)),
            Url = new Uri(baseUrl, ToUriString(appointment, mailbox))
        };

        // TryGetProperty returns false for properties that are not loaded, rather than throwing,
        // which is why each optional field is guarded.
        if (appointment.TryGetProperty(ItemSchema.Body, out MessageBody messageBody))
        {
            result.Description = CalendarHtmlSanitizer.RemoveHTMLTags(messageBody.Text);
        }

        if (appointment.TryGetProperty(AppointmentSchema.IsCancelled, out bool isCanceled) && isCanceled)
        {
            result.Status = "CANCELLED";
        }

        if (appointment.TryGetProperty(ItemSchema.Subject, out string subject))
        {
            result.Summary = subject;
        }

        if (appointment.TryGetProperty(AppointmentSchema.Location, out string location))
        {
            result.Location = location;
        }

        // Optional attendees are added first and required ones second. The list is assigned even
        // when it is empty.
        var attendeeList = new List<Attendee>();
        if (appointment.TryGetProperty(AppointmentSchema.OptionalAttendees, out AttendeeCollection optionalAttendees))
        {
            attendeeList.AddRange(optionalAttendees.Select(attendee =>
                attendee.MapAttendee("OPT-PARTICIPANT")));
        }

        if (appointment.TryGetProperty(AppointmentSchema.RequiredAttendees, out AttendeeCollection requiredAttendees))
        {
            attendeeList.AddRange(requiredAttendees.Select(attendee =>
                attendee.MapAttendee("REQ-PARTICIPANT")));
        }

        result.Attendees = attendeeList;

        if (appointment.TryGetProperty(AppointmentSchema.Organizer, out EmailAddress organizer) &&
            organizer != null)
        {
            result.Organizer = organizer.ToOrganizer();
        }

        return result;
    }

    private static string ToUriString(Item appointment, string mailbox)
    {
        var uid = Convert.ToBase64String(Encoding.UTF8.GetBytes(appointment.Id.UniqueId));
        // Produces a relative path such as calDAV/<mailbox>/Calendar/<uid>.ics.
        return $"{Folder}/{mailbox}/Calendar/{uid}.ics";
    }

    private static Attendee MapAttendee(this EmailAddress calendarAttendee, string role)
    {
        // Every attendee gets the given role, is marked as an individual whose reply is requested,
        // and gets NEEDS-ACTION status whatever their actual response in Exchange.
        return new Attendee(calendarAttendee.ToUri())
        {
            Role = role,
            CommonName = calendarAttendee.Address,
            Type = "INDIVIDUAL",
            Rsvp = true,
            ParticipationStatus = "NEEDS-ACTION"
        };
    }

    private static Uri ToUri(this EmailAddress calendarAttendee)
    {
        return new Uri($"mailto:{calendarAttendee.Address}");
    }

    private static Organizer ToOrganizer(this EmailAddress organizer)
    {
        var mailTo = $"mailto:{organizer.Address}";
        // The same mailto URI serves as both the organizer value and SentBy.
        return new Organizer(mailTo)
        {
            SentBy = new Uri(mailTo),
            CommonName = organizer.Name
        };
    }
}
