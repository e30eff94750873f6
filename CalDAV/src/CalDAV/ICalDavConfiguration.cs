/*
 * Supplies the user name and password the authorization filter expects.
 */
namespace CalDAV;

public interface ICalDavConfiguration
{
    string UserName { get; }

    string UserPassword { get; }
}
