/*
 * Reads adapter settings from .NET configuration on every property access and exposes them through
 * the EWS and CalDAV configuration interfaces. It turns the Exchange version string into an
 * ExchangeVersion and the server URL string into a Uri. The module below registers
 * ICalDavConfiguration in the Backyard container by looking it up from the module's configuration.
 */
using System;
using Backyard.DI;
using Backyard.Modules;
using Ews;
using Microsoft.Exchange.WebServices.Data;

namespace CalDAV;

public class CalDavAdapterConfiguration : IEwsCalendarConfiguration, ICalDavConfiguration
{
    private readonly Microsoft.Extensions.Configuration.IConfiguration _configuration;

    public CalDavAdapterConfiguration(Microsoft.Extensions.Configuration.IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public string UserName => GetValue("Name");
    public string UserPassword => GetValue("Password");

    public string EwsPassword => GetValue("EWS:Password");
    public string EwsName => GetValue("EWS:Name");

    /// <summary>
    /// Both values are recomputed on each read, so a bad version name or URL throws when the
    /// property is read, not when the object is built.
    /// </summary>
    public ExchangeVersion ExchangeServerVersion => ToVersion(GetValue("EWS:ExchangeServerVersion"));
    public Uri ExchangeServerUri => ToUri(GetValue("EWS:ExchangeServerUrl"));

    private static Uri ToUri(string url)
    {
        if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out var result))
        {
            throw new ArgumentException($"Не верно указ url = {url}");
        }

        return result;
    }

    private static ExchangeVersion ToVersion(string exchangeVersion)
    {
        // A missing or empty setting falls back to Exchange2013. Any other value must match one of
        // the listed names exactly, case included, or an ArgumentException is thrown.
        if (string.IsNullOrEmpty(exchangeVersion))
        {
            return ExchangeVersion.Exchange2013;
        }

        return exchangeVersion switch
        {
            "Exchange2007_SP1" => ExchangeVersion.Exchange2007_SP1,
            "Exchange2010" => ExchangeVersion.Exchange2010,
            "Exchange2010_SP2" => ExchangeVersion.Exchange2010_SP2,
            "Exchange2013" => ExchangeVersion.Exchange2013,
            "Exchange2013_SP1" => ExchangeVersion.Exchange2013_SP1,
            "Exchange2015" => ExchangeVersion.Exchange2015,
            "Exchange2016" => ExchangeVersion.Exchange2016,
            "V2015_10_05" => ExchangeVersion.V2015_10_05,
            _ => throw new ArgumentException($"Не верно указана версия сервера exchange = {exchangeVersion}")
        };
    }

    private string GetValue(string key)
    {
        return _configuration[key];
    }
}

[DependsOn(typeof(EwsCalendarModule))]
public class CalDavAdapterWebModule : Module
{
    public override void ConfigureDependencies(IDependencyRegistrar dependencies)
    {
        dependencies.Register<ICalDavConfiguration>(_ => Configuration.Get<ICalDavConfiguration>());
    }
}
