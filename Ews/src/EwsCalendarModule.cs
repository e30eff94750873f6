/*
 * Registers the EWS calendar pieces in the dependency container: configuration read through the
 * module's Configuration, EwsCalendarService under both calendar interfaces, and the connector
 * factory.
 */
using Backyard.DI;
using Backyard.Modules;
using Calendars;

namespace Ews;

public class EwsCalendarModule: Module
{
    public override void ConfigureDependencies(IDependencyRegistrar dependencies)
    {
        dependencies
            .Register(_ => Configuration.Get<IEwsCalendarConfiguration>())
            .Register<ICalendarService, EwsCalendarService>()
            .Register<ICalendarContactService, EwsCalendarService>()
            .Register<IEwsContextFactory, EwsContextFactory>();
    }
}
