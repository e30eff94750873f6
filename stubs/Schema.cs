// Stand-in for the EWS Managed API and the Exchange server: property definitions, property sets and views.
using System.Collections;

namespace Microsoft.Exchange.WebServices.Data;

public class PropertyDefinitionBase
{
    internal PropertyDefinitionBase(string name) => Name = name;

    internal string Name { get; }

    public override string ToString() => Name;
}

public static class ItemSchema
{
    public static readonly PropertyDefinitionBase Id = new("Id");
    public static readonly PropertyDefinitionBase Subject = new("Subject");
    public static readonly PropertyDefinitionBase Body = new("Body");
    public static readonly PropertyDefinitionBase ReminderMinutesBeforeStart = new("ReminderMinutesBeforeStart");
    internal static readonly PropertyDefinitionBase IsReminderSet = new("IsReminderSet");
    internal static readonly PropertyDefinitionBase ItemClass = new("ItemClass");
    internal static readonly PropertyDefinitionBase Culture = new("Culture");
    internal static readonly PropertyDefinitionBase Importance = new("Importance");
}

public static class AppointmentSchema
{
    public static readonly PropertyDefinitionBase Location = new("Location");
    public static readonly PropertyDefinitionBase IsRecurring = new("IsRecurring");
    public static readonly PropertyDefinitionBase IsMeeting = new("IsMeeting");
    public static readonly PropertyDefinitionBase IsCancelled = new("IsCancelled");
    public static readonly PropertyDefinitionBase IsAllDayEvent = new("IsAllDayEvent");
    public static readonly PropertyDefinitionBase Start = new("Start");
    public static readonly PropertyDefinitionBase End = new("End");
    public static readonly PropertyDefinitionBase LegacyFreeBusyStatus = new("LegacyFreeBusyStatus");
    public static readonly PropertyDefinitionBase ICalUid = new("ICalUid");
    public static readonly PropertyDefinitionBase MyResponseType = new("MyResponseType");
    public static readonly PropertyDefinitionBase AppointmentType = new("AppointmentType");
    public static readonly PropertyDefinitionBase RequiredAttendees = new("RequiredAttendees");
    public static readonly PropertyDefinitionBase OptionalAttendees = new("OptionalAttendees");
    public static readonly PropertyDefinitionBase Organizer = new("Organizer");
    internal static readonly PropertyDefinitionBase StartTimeZone = new("StartTimeZone");
    internal static readonly PropertyDefinitionBase EndTimeZone = new("EndTimeZone");
}

/// <summary>The properties a request loads: the id, then the additional ones.</summary>
public sealed class PropertySet : IEnumerable<PropertyDefinitionBase>
{
    private readonly List<PropertyDefinitionBase> _definitions;

    public PropertySet(BasePropertySet basePropertySet, params PropertyDefinitionBase[] additionalProperties)
        : this(basePropertySet, (IEnumerable<PropertyDefinitionBase>)additionalProperties)
    {
    }

    public PropertySet(BasePropertySet basePropertySet, IEnumerable<PropertyDefinitionBase> additionalProperties)
    {
        // basePropertySet is ignored, so only the id and the additional properties are loaded,
        // where EWS with FirstClassProperties would also load every first-class property.
        _definitions = [ItemSchema.Id, .. additionalProperties];
    }

    public BodyType RequestedBodyType { get; set; }

    public IEnumerator<PropertyDefinitionBase> GetEnumerator() => _definitions.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>A time window of a calendar, with at most <c>maxItemsReturned</c> items.</summary>
public sealed class CalendarView
{
    public CalendarView(DateTime startDate, DateTime endDate)
    {
        StartDate = startDate;
        EndDate = endDate;
    }

    public CalendarView(DateTime startDate, DateTime endDate, int maxItemsReturned) : this(startDate, endDate)
    {
        MaxItemsReturned = maxItemsReturned;
    }

    internal DateTime StartDate { get; }

    internal DateTime EndDate { get; }

    internal int? MaxItemsReturned { get; }

    public PropertySet? PropertySet { get; set; }
}
