/*
 * Accepts messages whose runtime type lives in the configured namespace or in one nested below it.
 */
namespace Backyard.Messaging.Filters;

public class NamespaceMessageFilter : IMessageFilter
{
    private readonly string _namespace;

    public NamespaceMessageFilter(string name)
    {
        _namespace = name;
    }

    public bool Filter(object obj)
    {
        var objNamespace = obj.GetType().Namespace!;
        // The character right after the prefix must be a dot. With "App.Events",
        // "App.Events.Orders" passes but "App.EventsX" fails.
        return objNamespace.StartsWith(_namespace, StringComparison.Ordinal) &&
               (objNamespace.Length == _namespace.Length || objNamespace.IndexOf('.', _namespace.Length) == _namespace.Length);
    }
}
