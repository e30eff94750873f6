/*
 * Builds one EWS connector per mailbox. It checks the mailbox address and the configured password,
 * then creates an ExchangeService that signs in with the configured account and impersonates the
 * given SMTP address. It also sets routing headers for that mailbox. Each call creates a new
 * service and connector.
 */
using System;
using System.Net;
using Calendars.Exception;
using Ews.Connector;
using Microsoft.Exchange.WebServices.Data;

namespace Ews;

public class EwsContextFactory : IEwsContextFactory
{
    private readonly IEwsCalendarConfiguration _configuration;
    /// <summary>
    /// Ten seconds in milliseconds (10000), the unit that ExchangeService.Timeout takes.
    /// </summary>
    private readonly int _timeout = (int)TimeSpan.FromSeconds(10).TotalMilliseconds;

    public EwsContextFactory(IEwsCalendarConfiguration configuration)
    {
        _configuration = configuration;
    }

    public IEwsConnector BuildContextByPrincipalName(string userEmail)
    {
        // A null or empty address is rejected as a bad request before any network object is
        // created.
        if (string.IsNullOrEmpty(userEmail))
        {
            throw new CalendarBadRequestException("Не указан email пользователя", null);
        }

        if (string.IsNullOrEmpty(_configuration.EwsPassword))
        {
            throw new CalendarBadRequestException("Некорректные настройки конфигурации подключения к exchange серверу", null);
        }

        var ewsCredentials = new NetworkCredential(_configuration.EwsName, _configuration.EwsPassword);
        // The service works in UTC, and the target mailbox is chosen by impersonation rather than
        // by the credentials.
        var exchangeService = new ExchangeService(_configuration.ExchangeServerVersion, TimeZoneInfo.Utc)
        {
            Url = _configuration.ExchangeServerUri,
            ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, userEmail),
            Credentials = ewsCredentials,
            Timeout = _timeout
        };
        // X-AnchorMailbox names the impersonated mailbox so that Exchange routes the requests to
        // it, and X-PreferServerAffinity asks Exchange to keep using the same server.
        AddHeaders(exchangeService, "X-AnchorMailbox", userEmail);
        AddHeaders(exchangeService, "X-PreferServerAffinity", "true");

        return new EwsConnector(exchangeService);
    }

    /// <summary>
    /// Adds the header, or overwrites its value if the key already exists, so calling this again
    /// with the same key still leaves a single entry.
    /// </summary>
    private static void AddHeaders(ExchangeServiceBase serviceManagedApi, string key, string value)
    {
        if (!serviceManagedApi.HttpHeaders.ContainsKey(key))
        {
            serviceManagedApi.HttpHeaders.Add(key, value);
        }
        else
        {
            serviceManagedApi.HttpHeaders[key] = value;
        }
    }
}
