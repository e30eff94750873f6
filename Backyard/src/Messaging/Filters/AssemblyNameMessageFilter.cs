/*
 * Accepts a message only when the simple name of its runtime type's assembly equals the configured
 * name exactly, with case counted.
 */
namespace Backyard.Messaging.Filters;

public class AssemblyNameMessageFilter : IMessageFilter
{
    private readonly string _assemblyName;

    public AssemblyNameMessageFilter(string assemblyName)
    {
        _assemblyName = assemblyName;
    }

    public bool Filter(object obj) => obj.GetType().Assembly.GetName().Name!.Equals(_assemblyName);
}
