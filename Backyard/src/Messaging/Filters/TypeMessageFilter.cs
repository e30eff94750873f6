/*
 * Accepts a message if its runtime type is one of the given types, or derives from or implements
 * one of them; an empty list accepts nothing.
 */
namespace Backyard.Messaging.Filters;

public class TypeMessageFilter : IMessageFilter
{
    private readonly Type[] _allowedTypes;

    public TypeMessageFilter(params Type[] types)
    {
        _allowedTypes = types;
    }

    public bool Filter(object obj)
    {
        var type = obj.GetType();
        foreach (var allowedType in _allowedTypes)
        {
            if (type == allowedType || allowedType.IsAssignableFrom(type))
            {
                return true;
            }
        }

        return false;
    }
}
