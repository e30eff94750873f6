/*
 * Creates a connector bound to one user's mailbox; EwsContextFactory implements this.
 */
namespace Ews;

public interface IEwsContextFactory
{
    IEwsConnector BuildContextByPrincipalName(string userEmail);
}
