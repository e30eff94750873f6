// Stand-in for the Exchange server: one in-memory store per server URL, shared by every ExchangeService of the
// process, holding each mailbox's calendar items as the property values they were saved with, and noting the
// attendees that meeting updates go to (no mail is sent).
using System.Collections.Concurrent;

namespace Microsoft.Exchange.WebServices.Data;

internal sealed class ExchangeServer
{
    private static readonly ConcurrentDictionary<string, ExchangeServer> Servers = new();

    private readonly Dictionary<string, StoredItem> _items = new();

    internal static ExchangeServer For(Uri? url) => Servers.GetOrAdd(url?.ToString() ?? string.Empty, _ => new ExchangeServer());

    /// <summary>Stores a new item in the mailbox's calendar, with a new id and the mailbox as organizer.</summary>
    internal ItemId Save(string mailbox, Dictionary<PropertyDefinitionBase, object?> values)
    {
        var id = new ItemId(Guid.NewGuid().ToString("N"));
        var stored = new StoredItem(mailbox, new Dictionary<PropertyDefinitionBase, object?>
        {
            [AppointmentSchema.IsCancelled] = false,
            [AppointmentSchema.IsRecurring] = false,
            [AppointmentSchema.AppointmentType] = AppointmentType.Single,
            [AppointmentSchema.Organizer] = new EmailAddress { Name = mailbox, Address = mailbox }
        });
        Write(stored.Values, values);
        stored.Values[ItemSchema.Id] = id;
        lock (_items)
        {
            _items[id.UniqueId] = stored;
        }

        return id;
    }

    /// <summary>The attendees that meeting updates went to, in order.</summary>
    internal List<string?> SentUpdates { get; } = [];

    /// <summary>Keeps the new values and notes the update for every attendee, or only for the added ones.</summary>
    internal void Update(ItemId id, Dictionary<PropertyDefinitionBase, object?> values, SendInvitationsOrCancellationsMode mode) =>
        Change(id, stored =>
        {
            var before = Attendees(stored);
            Write(stored, values);
            SentUpdates.AddRange(mode == SendInvitationsOrCancellationsMode.SendOnlyToAll ? Attendees(stored) : Attendees(stored).Except(before));
        });

    internal void Cancel(ItemId id) => Change(id, stored => stored[AppointmentSchema.IsCancelled] = true);

    internal void Delete(ItemId id)
    {
        lock (_items)
        {
            if (!_items.Remove(id.UniqueId))
            {
                throw NotFound();
            }
        }
    }

    /// <summary>Loads the asked properties (all when none are asked) into the item; null when the id is unknown.</summary>
    internal TItem? Load<TItem>(TItem item, ItemId id, IEnumerable<PropertyDefinitionBase>? properties) where TItem : Item
    {
        lock (_items)
        {
            if (!_items.TryGetValue(id.UniqueId, out var stored))
            {
                return null;
            }

            foreach (var (definition, value) in stored.Values.Where(x => properties?.Contains(x.Key) ?? true))
            {
                item.Values[definition] = Copy(value);
            }

            return item;
        }
    }

    /// <summary>The ids of the mailbox's items that overlap the window, by start time.</summary>
    internal List<ItemId> Find(string mailbox, DateTime start, DateTime end, int? max)
    {
        lock (_items)
        {
            return _items.Values
                .Where(x => string.Equals(x.Mailbox, mailbox, StringComparison.OrdinalIgnoreCase))
                .Where(x => x.Time(AppointmentSchema.Start) < end && x.Time(AppointmentSchema.End) > start)
                .OrderBy(x => x.Time(AppointmentSchema.Start))
                .Take(max ?? int.MaxValue)
                .Select(x => (ItemId)x.Values[ItemSchema.Id]!)
                .ToList();
        }
    }

    private void Change(ItemId id, Action<Dictionary<PropertyDefinitionBase, object?>> change)
    {
        lock (_items)
        {
            change(_items.TryGetValue(id.UniqueId, out var stored) ? stored.Values : throw NotFound());
        }
    }

    /// <summary>Keeps the given values; an item with attendees is a meeting.</summary>
    private static void Write(Dictionary<PropertyDefinitionBase, object?> stored, Dictionary<PropertyDefinitionBase, object?> values)
    {
        foreach (var (definition, value) in values)
        {
            stored[definition] = Copy(value);
        }

        stored[AppointmentSchema.IsMeeting] = stored.Values.OfType<AttendeeCollection>().Any(x => x.Any());
    }

    private static List<string?> Attendees(Dictionary<PropertyDefinitionBase, object?> item) =>
        item.Values.OfType<AttendeeCollection>().SelectMany(x => x).Select(x => x.Address).ToList();

    private static object? Copy(object? value) => value is AttendeeCollection attendees ? attendees.Copy() : value;

    private static ServiceResponseException NotFound() => new(new ServiceResponse(ServiceError.ErrorItemNotFound));

    private sealed record StoredItem(string Mailbox, Dictionary<PropertyDefinitionBase, object?> Values)
    {
        public DateTime Time(PropertyDefinitionBase definition) =>
            Values.GetValueOrDefault(definition) is DateTime time ? time : default;
    }
}
