// Stand-in for the EWS Managed API and the Exchange server: items, ids and addresses. An item holds the values
// of the properties it was loaded with or given; saving, updating, deleting and cancelling act on the
// in-memory server that its service names.
using System.Collections;
using System.Diagnostics.CodeAnalysis;

namespace Microsoft.Exchange.WebServices.Data;

public sealed class ItemId(string uniqueId)
{
    public string UniqueId { get; } = uniqueId;
}

public sealed class FolderId(WellKnownFolderName folderName, string mailbox)
{
    internal WellKnownFolderName FolderName { get; } = folderName;

    internal string Mailbox { get; } = mailbox;
}

public sealed class ImpersonatedUserId(ConnectingIdType idType, string id);

public sealed class MessageBody(string text)
{
    public string Text { get; } = text;

    public static implicit operator MessageBody?(string? text) => text is null ? null : new MessageBody(text);

    public static implicit operator string?(MessageBody? body) => body?.Text;
}

public class EmailAddress
{
    public string? Name { get; set; }

    public string? Address { get; set; }
}

public class Attendee : EmailAddress;

public sealed class AttendeeCollection : IEnumerable<Attendee>
{
    private readonly List<Attendee> _attendees = [];

    public void Add(Attendee attendee) => _attendees.Add(attendee);

    public void Clear() => _attendees.Clear();

    internal AttendeeCollection Copy()
    {
        var copy = new AttendeeCollection();
        _attendees.ForEach(x => copy.Add(new Attendee { Name = x.Name, Address = x.Address }));
        return copy;
    }

    public IEnumerator<Attendee> GetEnumerator() => _attendees.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

public class Item
{
    internal Item(ExchangeService service) => Service = service;

    internal ExchangeService Service { get; }

    internal Dictionary<PropertyDefinitionBase, object?> Values { get; } = new();

    public ItemId Id => Get<ItemId>(ItemSchema.Id)!;

    public string? ItemClass { get => Get<string>(ItemSchema.ItemClass); set => Values[ItemSchema.ItemClass] = value; }

    public string? Culture { get => Get<string>(ItemSchema.Culture); set => Values[ItemSchema.Culture] = value; }

    public Importance Importance { get => Get<Importance>(ItemSchema.Importance); set => Values[ItemSchema.Importance] = value; }

    public string? Subject { get => Get<string>(ItemSchema.Subject); set => Values[ItemSchema.Subject] = value; }

    public MessageBody? Body { get => Get<MessageBody>(ItemSchema.Body); set => Values[ItemSchema.Body] = value; }

    public int ReminderMinutesBeforeStart
    {
        get => Get<int>(ItemSchema.ReminderMinutesBeforeStart);
        set => Values[ItemSchema.ReminderMinutesBeforeStart] = value;
    }

    public bool IsReminderSet { get => Get<bool>(ItemSchema.IsReminderSet); set => Values[ItemSchema.IsReminderSet] = value; }

    /// <summary>The value of a loaded property; false when it is not loaded or has no value.</summary>
    public bool TryGetProperty<T>(PropertyDefinitionBase propertyDefinition, [MaybeNullWhen(false)] out T propertyValue)
    {
        var found = Values.TryGetValue(propertyDefinition, out var value) && value is T;
        propertyValue = found ? (T)value! : default;
        return found;
    }

    /// <summary>
    /// conflictResolutionMode is ignored here, unlike EWS, where it decides how changes that
    /// conflict with the server copy are handled.
    /// </summary>
    public Task Update(ConflictResolutionMode conflictResolutionMode,
        SendInvitationsOrCancellationsMode sendInvitationsOrCancellationsMode)
    {
        Service.Server.Update(Id, Values, sendInvitationsOrCancellationsMode);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Both modes are ignored and the item is simply removed, while EWS may move it to Deleted
    /// Items or send cancellations as the modes say.
    /// </summary>
    public Task Delete(DeleteMode deleteMode, SendCancellationsMode sendCancellationsMode)
    {
        Service.Server.Delete(Id);
        return Task.CompletedTask;
    }

    /// <summary>
    /// A property that was never loaded or assigned reads as its default here, while EWS throws
    /// ServiceObjectPropertyException when such a property is read.
    /// </summary>
    private protected T? Get<T>(PropertyDefinitionBase definition) => TryGetProperty<T>(definition, out var value) ? value : default;
}

public class Appointment(ExchangeService service) : Item(service)
{
    public DateTime Start { get => Get<DateTime>(AppointmentSchema.Start); set => Values[AppointmentSchema.Start] = value; }

    public DateTime End { get => Get<DateTime>(AppointmentSchema.End); set => Values[AppointmentSchema.End] = value; }

    public TimeZoneInfo? StartTimeZone
    {
        get => Get<TimeZoneInfo>(AppointmentSchema.StartTimeZone);
        set => Values[AppointmentSchema.StartTimeZone] = value;
    }

    public TimeZoneInfo? EndTimeZone
    {
        get => Get<TimeZoneInfo>(AppointmentSchema.EndTimeZone);
        set => Values[AppointmentSchema.EndTimeZone] = value;
    }

    public bool IsAllDayEvent { get => Get<bool>(AppointmentSchema.IsAllDayEvent); set => Values[AppointmentSchema.IsAllDayEvent] = value; }

    public string? Location { get => Get<string>(AppointmentSchema.Location); set => Values[AppointmentSchema.Location] = value; }

    public LegacyFreeBusyStatus LegacyFreeBusyStatus
    {
        get => Get<LegacyFreeBusyStatus>(AppointmentSchema.LegacyFreeBusyStatus);
        set => Values[AppointmentSchema.LegacyFreeBusyStatus] = value;
    }

    public string? ICalUid { get => Get<string>(AppointmentSchema.ICalUid); set => Values[AppointmentSchema.ICalUid] = value; }

    public bool IsMeeting => Get<bool>(AppointmentSchema.IsMeeting);

    public AppointmentType AppointmentType => Get<AppointmentType>(AppointmentSchema.AppointmentType);

    public AttendeeCollection RequiredAttendees => Attendees(AppointmentSchema.RequiredAttendees);

    public AttendeeCollection OptionalAttendees => Attendees(AppointmentSchema.OptionalAttendees);

    public static Task<Appointment> Bind(ExchangeService service, ItemId id, PropertySet propertySet) =>
        Task.FromResult(service.Server.Load(new Appointment(service), id, propertySet)
                        ?? throw new ServiceResponseException(new ServiceResponse(ServiceError.ErrorItemNotFound)));

    /// <summary>Every stored item is single, so it is its own recurring master.</summary>
    public static Task<Appointment> BindToRecurringMaster(ExchangeService service, ItemId occurrenceId) =>
        Task.FromResult(service.Server.Load(new Appointment(service), occurrenceId, null)
                        ?? throw new ServiceResponseException(new ServiceResponse(ServiceError.ErrorItemNotFound)));

    /// <summary>
    /// sendInvitationsMode is ignored here, while EWS sends meeting invitations when the mode asks
    /// for it.
    /// </summary>
    public Task Save(FolderId destinationFolderId, SendInvitationsMode sendInvitationsMode)
    {
        Values[ItemSchema.Id] = Service.Server.Save(destinationFolderId.Mailbox, Values);
        return Task.CompletedTask;
    }

    /// <summary>
    /// The cancellation text is ignored here, while EWS sends it to the attendees with the
    /// cancellation.
    /// </summary>
    public Task CancelMeeting(string cancellationMessageText)
    {
        Service.Server.Cancel(Id);
        return Task.CompletedTask;
    }

    public CancelMeetingMessage CreateCancelMeetingMessage() => new(this);

    private AttendeeCollection Attendees(PropertyDefinitionBase definition)
    {
        if (Get<AttendeeCollection>(definition) is not { } attendees)
        {
            Values[definition] = attendees = new AttendeeCollection();
        }

        return attendees;
    }
}

public sealed class CancelMeetingMessage
{
    private readonly Appointment _meeting;

    internal CancelMeetingMessage(Appointment meeting) => _meeting = meeting;

    public MessageBody? Body { get; set; }

    public Task SendAndSaveCopy() => _meeting.CancelMeeting(Body ?? string.Empty);
}
