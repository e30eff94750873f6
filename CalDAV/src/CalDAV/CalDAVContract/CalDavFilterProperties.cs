// ReSharper disable once CheckNamespace

namespace CalDAV.CalDAVContract;

internal static class CalDavFilterProperties
{
    public static string UidProperty = "UID";
}
