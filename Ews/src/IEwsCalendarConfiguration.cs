/*
 * Settings the context factory needs to reach Exchange: account credentials, server version and
 * endpoint URI.
 */
using System;
using Microsoft.Exchange.WebServices.Data;

namespace Ews;

public interface IEwsCalendarConfiguration
{
    string EwsPassword { get; }
    string EwsName { get; }
    ExchangeVersion ExchangeServerVersion { get; }
    Uri ExchangeServerUri { get; }
}
