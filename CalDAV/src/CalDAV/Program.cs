/*
 * Builds and runs the generic host. Serilog reads its settings from app configuration, Startup
 * sets up the web pipeline, and Backyard loads CalDavAdapterWebModule with its dependencies.
 */
using Backyard.Configuration;
using Backyard.DI.AspNetCore;
using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Serilog;

namespace CalDAV;

class Program
{
    static void Main(string[] args)
    {
        CreateHostBuilder(args).Build().Run();
    }

    internal static IHostBuilder CreateHostBuilder(string[] args)
    {
        return Host.CreateDefaultBuilder(args)
            .ConfigureWebHostDefaults(webBuilder =>
                webBuilder.UseSerilog((hostingContext, loggerConfig) => loggerConfig.ReadFrom.Configuration(hostingContext.Configuration))
                    .UseStartup<Startup>())
            .UseBackyard<CalDavAdapterWebModule>((ctx, builder) =>
            {
                // Adds a configuration object wrapping the host configuration to the Backyard
                // builder and sets module dependency verification to Require.
                builder.Add(new CalDavAdapterConfiguration(configuration: ctx.Configuration));
                builder.ConfigureModuleManager(m => m.DependencyVerification = Backyard.Modules.VerificationMode.Require);
            });
    }
}
