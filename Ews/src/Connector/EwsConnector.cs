/*
 * Wraps one EWS managed API ExchangeService to list, read, create, change and cancel appointments
 * in a given mailbox's calendar and to fetch user photos, turning EWS exceptions into the
 * Calendars exception types. Listing takes two round trips: FindAppointments with a view that
 * loads only id, start and end, then one batched LoadPropertiesForItems with the detailed property
 * set, and then cancelled items are filtered out. Modify and Remove first bind the stored
 * appointment through AppointmentBind. Create looks up the organizer's working-hours time zone
 * before building the appointment. Batch loads and updates go through Retry.DoAsync, gated by
 * IsExchangeRequestRetry.
 */
using System.Net;
using Backyard.Extentions;
using Calendars.Domain;
using Calendars.Exception;
using Ews.Extensions;
using Ical.Net;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;
using Microsoft.Exchange.WebServices.Data;

namespace Ews.Connector;

internal class EwsConnector : IEwsConnector
{
    /// <summary>
    /// Passed as the size argument of GetUserPhoto.
    /// </summary>
    private const string MaxAvatarSize = "HR648x648";
    /// <summary>
    /// Supplied by the constructor and shared by every call; Dispose does not dispose it.
    /// </summary>
    private readonly ExchangeService _serviceManagedApi;
    private bool _disposed;

    /// <summary>
    /// Idempotent: a second call returns at once. It only sets the flag and releases nothing.
    /// </summary>
    public void Dispose()
    {
        if (_disposed)
            return;
        _disposed = true;
    }

    internal EwsConnector(ExchangeService serviceManagedApi) => _serviceManagedApi = serviceManagedApi;

    /// <summary>
    /// Chooses by appointment kind. A plain appointment goes to Deleted Items and no cancellations
    /// are sent. A single meeting gets a cancellation message with the reason as its body. Any
    /// other meeting type is cancelled through its recurring master, so the whole series ends. Bind
    /// failures surface as the exceptions AppointmentBind throws.
    /// </summary>
    public async Task Remove(string uniqueId, string cancellationReason)
    {
        var ewsAppointment =
            await AppointmentBind(new ItemId(uniqueId.ToUniqueId()), EwsCalendarProperty.AppointmentPropertySetDetailedWithBody);
        if(!ewsAppointment.IsMeeting)
            await ewsAppointment.Delete(DeleteMode.MoveToDeletedItems, SendCancellationsMode.SendToNone);
        else
        {
            // Occurrences and exceptions are not Single, so removing one of them cancels the
            // entire series, not just that instance.
            if(ewsAppointment.AppointmentType == AppointmentType.Single)
                await CancelMeeting(cancellationReason, ewsAppointment);
            else
                await CancelRecurringMeeting(ewsAppointment, cancellationReason);
        }
    }

    /// <summary>
    /// take caps the number of entries in the calendar view; null leaves the view uncapped by this
    /// code.
    /// </summary>
    public async Task<CalendarEvent[]> GetAllByEmail(Uri baseUrl, string mailBox, DateTime startDate,
        DateTime endDate, int? take)
    {
        var listEwsAppointments = await GetAppointments(mailBox, startDate, endDate, take);
        var calendarEvents = listEwsAppointments.Select(appointment => appointment.ToCalendarEvent(baseUrl, mailBox));
        return calendarEvents.ToArray();
    }

    public async Task<CalendarEvent> Create(Uri baseUrl, string mailBox, CalendarEvent calendarEvent)
    {
        // The mailbox in the FolderId points the save at that mailbox's own Calendar folder.
        var folder = new FolderId(WellKnownFolderName.Calendar, mailBox);
        try
        {
            // Runs before the conversion so ToAppointment can place the event's times in the
            // organizer's zone. Its failures are also caught below.
            var organizerTimeZone =
                await FindOrganizerTimeZone(calendarEvent.DtStart, calendarEvent.DtEnd, mailBox);
            var appointment = calendarEvent.ToAppointment(_serviceManagedApi, organizerTimeZone);
            // SendOnlyToAll sends invitations to every attendee and keeps no sent copy.
            await appointment.Save(folder, SendInvitationsMode.SendOnlyToAll);
            // Converts the saved appointment, so the caller gets the event as Exchange stored it.
            return appointment.ToCalendarEvent(baseUrl, mailBox);
        }
        catch(ServiceVersionException e)
        {
            // Catch order runs from specific to general, and the last clause catches everything,
            // so every failure in this block reaches the caller as CalendarBadRequestException.
            // Only the version case adds the requested server version to the message.
            throw new CalendarBadRequestException(
                $"Не удалось создать событие календаря ошибка совместимости: версий version = {_serviceManagedApi.RequestedServerVersion} exchange",
                e);
        }
        catch(ServiceRequestException e)
        {
            throw new CalendarBadRequestException("Не удалось создать событие календаря", e);
        }
        catch(ServiceResponseException e)
        {
            throw new CalendarBadRequestException("Не удалось создать событие календаря", e);
        }
        catch(Exception e)
        {
            throw new CalendarBadRequestException("Не удалось создать событие календаря", e);
        }
    }

    public async Task Modify(string uniqueId, CalendarEvent calendarEvent)
    {
        // The unique id is converted by ToUniqueId before it is used as an EWS item id, as in
        // Remove and GetByUniqueId.
        var itemId = new ItemId(uniqueId.ToUniqueId());
        var appointment = await AppointmentBind(itemId, EwsCalendarProperty.AppointmentPropertySetDetailedWithBody);
        // Must run before TryModify, which changes the bound appointment. Compared afterwards, the
        // old and new values would match and the mode would always be SendOnlyToChanged.
        var sendMode = BuildSendInvitationsMode(calendarEvent, appointment);
        // When TryModify reports no change, nothing is sent to Exchange.
        if(!appointment.TryModify(calendarEvent))
            return;
        try
        {
            // AutoResolve lets the update go through even when the item changed on the server
            // since it was bound.
            await UpdateCalendarEvent(appointment, sendMode, ConflictResolutionMode.AutoResolve);
        }
        catch(ServiceResponseException e)
        {
            throw new CalendarBadRequestException("Не удалось изменить событие календаря", e);
        }
        catch(ServiceRequestException e)
        {
            throw new CalendarBadRequestException("Не удалось изменить событие календаря", e);
        }
    }

    /// <summary>
    /// Binds through the batch BindToItems, so a missing item comes back as a response error code
    /// rather than an exception. Item-not-found and mailbox-recipient-not-found give null; any
    /// other error code becomes CalendarBadRequestException.
    /// </summary>
    public async Task<CalendarEvent?> GetByUniqueId(Uri baseUrl, string uniqueId, string mailBox)
    {
        var properties = new PropertySet(BasePropertySet.IdOnly,
            EwsCalendarProperty.AppointmentPropertySetDetailedWithBody);
        try
        {
            var response = await _serviceManagedApi.BindToItems(new[] { new ItemId(uniqueId.ToUniqueId()) },
                properties);
            if(response.OverallResult == ServiceResult.Success)
            {
                // Only one id was requested, so there is at most one appointment; a null item
                // yields null.
                var appointment = response.Select(x => x.Item).Cast<Appointment>().Where(x => x is not null)
                    .FirstOrDefault();
                return appointment?.ToCalendarEvent(baseUrl, mailBox);
            }

            // OverallResult is not Success, so at least one response carries an error and First
            // finds it.
            var firstErrorResponse = response.First(x => x.ErrorCode != ServiceError.NoError);
            if(firstErrorResponse.ErrorCode is ServiceError.ErrorItemNotFound or ServiceError.ErrorMailRecipientNotFound)
                return null;

            throw new CalendarBadRequestException(
                $"Ошибка при получении события uniqueId = {uniqueId} в Exchange: {firstErrorResponse.ErrorMessage}");
        }
        catch(ServiceResponseException e)
        {
            // Only the message is kept; the original exception is not attached.
            throw new CalendarCommunicationException(e.Message);
        }
        catch(ServiceXmlSerializationException e)
        {
            throw new CalendarBadRequestException("Не удалось получить событие календаря", e);
        }
        catch(ServiceRequestException e)
        {
            throw new CalendarBadRequestException("Не удалось получить событие календаря", e);
        }
    }

    /// <summary>
    /// A null result gives null. PictureNotFound gives an avatar that holds only that status. Any
    /// other status gives the tag, content type, bytes and mapped status. A disposed-object failure
    /// is also reported as PictureNotFound, while all other failures are wrapped in
    /// CalendarException.
    /// </summary>
    public async Task<ContactAvatar?> GetUserPhoto(string mailBox)
    {
        try
        {
            var result = await _serviceManagedApi.GetUserPhoto(mailBox, MaxAvatarSize, string.Empty);
            if (result is null)
                return null;
            return result.Status == GetUserPhotoStatus.PictureNotFound
                ? new ContactAvatar(statusCode: ContactAvatarStatus.PictureNotFound)
                : new ContactAvatar(result.EntityTag, result.ContentType, result.Photo,
                    result.Status.ToContactAvatarStatus());
        }
        catch(ObjectDisposedException)
        {
            return new ContactAvatar(statusCode: ContactAvatarStatus.PictureNotFound);
        }
        catch(Exception e)
        {
            throw new CalendarException("Не удалось получить фото", e);
        }
    }

    private async Task<IEnumerable<Appointment>> GetAppointments(string calendarEmail, DateTime startDate,
        DateTime endDate, int? take)
    {
        try
        {
            var appointments = await FindAppointmentsRequestList(calendarEmail, startDate, endDate, take);
            // An empty view skips the batch load and is returned without filtering.
            if(appointments.Any())
            {
                await FindAppointmentsPatch(appointments);
                // Filtering runs after the detailed load. IsNotCanceled returns false when
                // IsCancelled was not loaded, so such items are dropped as well.
                return appointments.Where(IsNotCanceled).ToArray();
            }

            return appointments;
        }
        catch(ServiceVersionException e)
        {
            throw new CalendarBadRequestException("Не удалось получить подробные события календаря", e);
        }
        catch(ServiceResponseException e)
        {
            // Maps specific EWS error codes to dedicated exceptions. Only the mailbox-not-found
            // and fallback branches keep the original exception as the inner one.
            throw e.Response.ErrorCode switch
            {
                ServiceError.ErrorImpersonateUserDenied => new CalendarImpersonateException(
                    "Олицетворение пользователя отклонено. Проверьте: есть ли у учётной записи (указанной в настройках подключения к внешним календарям) разрешение на олицетворение."),
                ServiceError.ErrorNonExistentMailbox => new CalendarItemNotFoundException(
                    "Почтовый ящик не существует.", e),
                ServiceError.ErrorAccessDenied => new CalendarServerForbiddenException(
                    "В доступе отказано. Проверьте настройки подключения к серверу exchange или обратитесь к администратору пространства."),
                ServiceError.ErrorAccountDisabled => new CalendarServerForbiddenException(
                    "Учетная запись exchange отключена. Обратитесь к администратору пространства."),
                ServiceError.ErrorAccountIsArchived => new CalendarServerForbiddenException(
                    "Учетная запись exchange заархивирована. Обратитесь к администратору пространства."),
                _ => new CalendarBadRequestException("Не удалось получить подробные события календаря", e)
            };
        }
        catch(ServiceRequestException e)
        {
            // Branches on the transport failure under the request error. A DNS failure becomes the
            // BCL UnauthorizedAccessException, a receive failure becomes forbidden, and other web
            // errors add the service URL and web status to the message.
            switch(e.InnerException)
            {
                case WebException { Status: WebExceptionStatus.NameResolutionFailure } webException:
                    throw new UnauthorizedAccessException(
                        e.Message, webException);
                case WebException { Status: WebExceptionStatus.ReceiveFailure } webException:
                    throw new CalendarServerForbiddenException(e.Message, webException);
                case WebException webException:
                    throw new CalendarBadRequestException(
                        $"{e.Message} url = {_serviceManagedApi.Url} status ={webException.Status}, exp = {webException.InnerException?.Message}",
                        webException.InnerException);
                default:
                    throw new CalendarBadRequestException("Не удалось получить подробные события календаря", e);
            }
        }
    }

    /// <summary>
    /// TryGetProperty fails when the property was not loaded, and that case counts as cancelled.
    /// </summary>
    private static bool IsNotCanceled(Appointment appointment)
        => appointment.TryGetProperty(AppointmentSchema.IsCancelled, out bool isCancelled) && !isCancelled;

    private async Task FindAppointmentsPatch(IEnumerable<Appointment> appointments) =>
        await LoadPropertiesForItemsAsync(appointments, EwsCalendarProperty.AppointmentPropertySetDetailedWithBody);

    private async Task<FindItemsResults<Appointment>> FindAppointmentsRequestList(string calendarEmail,
        DateTime startDate, DateTime endDate, int? take = default)
    {
        var calendarView = BuildCalendarView(startDate, endDate, take);
        var folderId = new FolderId(WellKnownFolderName.Calendar, calendarEmail);
        return await _serviceManagedApi.FindAppointments(folderId, calendarView);
    }

    private static CalendarView BuildCalendarView(DateTime startDate, DateTime endDate, int? take = default)
    {
        // The view fetches only ids and start/end to keep FindAppointments small; the full
        // property set is loaded afterwards in one batch.
        var fieldsForView = new PropertySet(BasePropertySet.IdOnly, AppointmentSchema.Start, AppointmentSchema.End);
        if(take.HasValue)
        {
            return new CalendarView(startDate, endDate, take.Value) { PropertySet = fieldsForView };
        }

        return new CalendarView(startDate, endDate) { PropertySet = fieldsForView };
    }

    private static Task UpdateCalendarEvent(Appointment ewsAppointment,
        SendInvitationsOrCancellationsMode sendMode,
        ConflictResolutionMode mode) =>
        Retry.DoAsync(() => ewsAppointment.Update(mode, sendMode), IsExchangeRequestRetry, 100, 3);

    private Task<ServiceResponseCollection<ServiceResponse>> LoadPropertiesForItemsAsync(
        IEnumerable<Item> items, PropertySet propertySet) =>
        Retry.DoAsync(() => _serviceManagedApi.LoadPropertiesForItems(items, propertySet),
            IsExchangeRequestRetry,
            responses =>
            {
                if(responses.OverallResult == ServiceResult.Success)
                    return;
                var errorResponse = responses.First(x => x.ErrorCode != ServiceError.NoError);
                throw new CalendarCommunicationException(
                    $"Ошибка при загрузке дополнительной информации о событиях в календаре. {errorResponse}");
            },
            100, 3);

    private async Task<Appointment> AppointmentBind(ItemId itemId, PropertySet propertySet)
    {
        try
        {
            // Any ServiceResponseException is reported as not found, whatever its error code.
            return await Appointment.Bind(_serviceManagedApi, itemId, propertySet);
        }
        catch(ServiceVersionException e)
        {
            throw new CalendarBadRequestException("Не удалось получить подробные события календаря", e);
        }
        catch(ServiceResponseException e)
        {
            throw new CalendarItemNotFoundException("Не удалось найти событие в календаре", e);
        }
    }

    private static bool IsExchangeRequestRetry(Exception ex) => ex is ServiceResponseException or ServiceRequestException
        or IOException or ServiceXmlDeserializationException or CalendarCommunicationException;

    /// <summary>
    /// Example: if only the attendee list changed, IsMeetingChanged is false and only added or
    /// removed attendees get mail. If the start moved, everyone gets the update.
    /// </summary>
    private static SendInvitationsOrCancellationsMode BuildSendInvitationsMode(CalendarEvent calendarEvent,
        Appointment currentAppointment) => IsMeetingChanged(calendarEvent, currentAppointment)
        ? SendInvitationsOrCancellationsMode.SendOnlyToAll
        : SendInvitationsOrCancellationsMode.SendOnlyToChanged;

    /// <summary>
    /// Attendees and recurrence are not compared, so changes to them alone never count as a meeting
    /// change. Body is compared as its text.
    /// </summary>
    private static bool IsMeetingChanged(CalendarEvent calendarEvent, Appointment oldAppointment)
        => calendarEvent.Start != new CalDateTime(oldAppointment.Start)
           || calendarEvent.End != new CalDateTime(oldAppointment.End)
           || calendarEvent.Summary != oldAppointment.Subject
           || calendarEvent.Description != oldAppointment.Body
           || calendarEvent.Location != oldAppointment.Location;

    private async Task CancelRecurringMeeting(Appointment recurringEvent, string message)
    {
        try
        {
            // The master is bound inside the retried lambda, so each attempt binds it again before
            // cancelling.
            await Retry.DoAsync(async () =>
            {
                var masterAppointment = await Appointment.BindToRecurringMaster(_serviceManagedApi, recurringEvent.Id);
                await masterAppointment.CancelMeeting(message);
            }, null, retryInterval: 1000, retryCount: 3);
        }
        catch(ServiceVersionException e)
        {
            throw new CalendarBadRequestException("Не удалось получить подробные события календаря", e);
        }
        catch(ServiceResponseException e)
        {
            throw new CalendarBadRequestException("Не удалось отменить событие календаря: " + e.Message, e);
        }
    }

    private async Task CancelMeeting(string body, Appointment meeting)
    {
        // The cancellation message is built from the bound meeting and carries the reason as its
        // body. SendAndSaveCopy sends it to the attendees and keeps a copy.
        var cancelMeetingMessage = meeting.CreateCancelMeetingMessage();
        cancelMeetingMessage.Body = new MessageBody(body);
        try
        {
            await cancelMeetingMessage.SendAndSaveCopy();
        }
        catch(ServiceVersionException e)
        {
            throw new CalendarBadRequestException("Не удалось получить подробные события календаря", e);
        }
        catch(ServiceResponseException e)
        {
            throw new CalendarBadRequestException("Не удалось отменить событие календаря: " + e.Message, e);
        }
    }

    /// <summary>
    /// Requests detailed free/busy for each mailbox; here the result is used only for working
    /// hours.
    /// </summary>
    private async Task<AttendeeAvailability[]> BuildUsersAvailability(IEnumerable<string> mailboxes,
        TimeWindow timeWindow) =>
        (await _serviceManagedApi.GetUserAvailability(mailboxes.Select(mailbox => new AttendeeInfo(mailbox)),
            timeWindow, AvailabilityData.FreeBusyAndSuggestions, new AvailabilityOptions
            {
                RequestedFreeBusyView = FreeBusyViewType.Detailed
            })).AttendeesAvailability.ToArray();

    private async Task<TimeZoneInfo> FindOrganizerTimeZone(CalDateTime start, CalDateTime end, string email)
    {
        // The window runs from start in UTC to end in UTC plus one day. Example: an event from
        // 10:00 to 11:00 UTC queries until 11:00 UTC the next day.
        var attendeeAvailability = (await BuildUsersAvailability(new[] { email },
                new TimeWindow(start.AsUtc, end.AsUtc.AddDays(1))))
            .FirstOrDefault();
        if(attendeeAvailability is null)
            return _serviceManagedApi.TimeZone ?? TimeZoneInfo.Utc;
        // The fallback order is the mailbox's working-hours zone, then the service's TimeZone,
        // then UTC.
        return attendeeAvailability?.WorkingHours?.TimeZone ?? _serviceManagedApi.TimeZone ?? TimeZoneInfo.Utc;
    }
}
