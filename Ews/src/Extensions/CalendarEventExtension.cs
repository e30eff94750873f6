/*
 * Writes iCalendar events onto EWS appointments. ToAppointment builds a new Appointment bound to a
 * service, and TryModify updates an existing one only when a compared field differs. Both use
 * shared helpers: reminder minutes come from the first alarm's trigger, and attendees are split
 * into required and optional by their iCalendar role. TryModify returns false and leaves the
 * appointment untouched when nothing differs.
 */
using System;
using System.Linq;
using System.Net.Mail;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;
using Microsoft.Exchange.WebServices.Data;
using Attendee = Microsoft.Exchange.WebServices.Data.Attendee;

namespace Ews.Extensions;

internal static class CalendarEventExtension
{
    /// <summary>
    /// Used when an alarm exists but its trigger carries no duration.
    /// </summary>
    private static readonly Duration DefaultReminder = Duration.FromMinutes(15);
    public static Appointment ToAppointment(
        this CalendarEvent calendarEvent,
        ExchangeService exchangeService,
        TimeZoneInfo timeZone)
    {
        // Start and End are stored as UTC instants, and the given zone goes into StartTimeZone and
        // EndTimeZone. The description is stripped of HTML before it becomes the body.
        var appointment = new Appointment(exchangeService)
        {
            ItemClass = "IPM.Appointment",
            Culture = "ru-RU",
            Importance = Importance.Normal,
            Subject = calendarEvent.Summary,
            LegacyFreeBusyStatus = LegacyFreeBusyStatus.Busy,
            IsAllDayEvent = calendarEvent.IsAllDay,
            Start = calendarEvent.Start.AsUtc,
            End = calendarEvent.End.AsUtc,
            StartTimeZone = timeZone,
            EndTimeZone = timeZone,
            Location = calendarEvent.Location,
            Body = CalendarHtmlSanitizer.RemoveHTMLTags(calendarEvent.Description),
            ICalUid = calendarEvent.Uid
        };
        appointment.SetReminder(calendarEvent);
        AddAttendees(appointment, calendarEvent);
        return appointment;
    }

    public static bool TryModify(this Appointment currentAppointment, CalendarEvent calendarEvent)
    {
        // The update is skipped only when every compared field matches; a single difference causes
        // all fields below to be rewritten.
        if (calendarEvent.IsAllDay == currentAppointment.IsAllDayEvent &&
            new CalDateTime(currentAppointment.Start) == calendarEvent.Start &&
            new CalDateTime(currentAppointment.End) == calendarEvent.End &&
            !calendarEvent.IsReminderChanged(currentAppointment) &&
            (string)currentAppointment.Body == calendarEvent.Description &&
            currentAppointment.Subject == calendarEvent.Summary &&
            currentAppointment.Location == calendarEvent.Location &&
            !calendarEvent.IsAttendeeListChanged(currentAppointment)
           )
        {
            return false;
        }

        currentAppointment.IsAllDayEvent = calendarEvent.IsAllDay;
        currentAppointment.Start = calendarEvent.Start.AsUtc;
        currentAppointment.End = calendarEvent.End.AsUtc;
        currentAppointment.SetReminder(calendarEvent);
        currentAppointment.Body = calendarEvent.Description;
        currentAppointment.Subject = calendarEvent.Summary;
        currentAppointment.Location = calendarEvent.Location;
        // Both collections are emptied so that the rebuilt attendee list replaces the old one
        // instead of adding to it.
        currentAppointment.RequiredAttendees.Clear();
        currentAppointment.OptionalAttendees.Clear();
        AddAttendees(currentAppointment, calendarEvent);

        return true;
    }

    private static bool IsAttendeeListChanged(this IUniqueComponent calendarEvent, Appointment currentAppointment)
    {
        // Addresses are compared as sets, so order, duplicates and moves between required and
        // optional do not count as a change. For example, required a,b against event attendees b,a
        // is treated as unchanged.
        var currentAttendeeList = currentAppointment.RequiredAttendees.Concat(currentAppointment.OptionalAttendees).Select(s=> s.Address).ToHashSet();
        var newAttendeeList = calendarEvent.Attendees.Select(ToEmail).ToHashSet();
        return !currentAttendeeList.SetEquals(newAttendeeList);
    }

    private static bool IsReminderChanged(this RecurringComponent calendarEvent, Item currentAppointment)
    {
        // With no alarms the reminder counts as unchanged, matching SetReminder, which then leaves
        // the appointment's reminder alone.
        if (!calendarEvent.Alarms.Any())
        {
            return false;
        }

        // A trigger before the start has a negative duration, so negating it gives the lead time:
        // a -PT30M trigger gives 30 minutes. A missing trigger or duration falls back to 15
        // minutes.
        var remind = -calendarEvent.Alarms.FirstOrDefault()?.Trigger?.Duration
                     ?? DefaultReminder;
        return currentAppointment.ReminderMinutesBeforeStart != (int)remind.ToTimeSpanUnspecified().TotalMinutes;
    }

    /// <summary>
    /// Only required attendees are cleared here; optional ones are left as they are. Roles other
    /// than REQ-PARTICIPANT and OPT-PARTICIPANT, or no role at all, are skipped.
    /// </summary>
    private static void AddAttendees(this Appointment appointment, IUniqueComponent calendarEvent)
    {
        appointment.RequiredAttendees.Clear();
        foreach (var calendarEventAttendee in calendarEvent.Attendees)
        {
            switch (calendarEventAttendee.Role)
            {
                case "REQ-PARTICIPANT":
                    appointment.RequiredAttendees.Add(new Attendee { Address = ToEmail(calendarEventAttendee) });
                    break;
                case "OPT-PARTICIPANT":
                    appointment.OptionalAttendees.Add(new Attendee { Address = ToEmail(calendarEventAttendee) });
                    break;
            }
        }
    }

    private static string ToEmail(Ical.Net.DataTypes.Attendee attendee)
    {
        // Rebuilds the address from the mailto URI as the user part, "@", and the host, so
        // mailto:user@host becomes user@host.
        return attendee.Value.UserInfo + "@" + attendee.Value.IdnHost;
    }
    
    private static void SetReminder(this Item appointment, RecurringComponent calendarEvent)
    {
        if (!calendarEvent.Alarms.Any())
        {
            return;
        }

        var remind = -calendarEvent.Alarms.FirstOrDefault()?.Trigger?.Duration
                     ?? DefaultReminder;
        // The value is truncated to whole minutes, so a 90-second lead becomes 1.
        appointment.ReminderMinutesBeforeStart = (int)remind.ToTimeSpanUnspecified().TotalMinutes;
        appointment.IsReminderSet = true;
    }
}
