/*
 * Maps any HostingEnvironment value outside the enum's named members to Development, while named
 * values pass through unchanged.
 */
namespace Backyard.Telemetry;

/// <summary>
/// Расширения для <see cref="HostingEnvironment"/>.
/// </summary>
public static class HostingEnvironmentExtensions
{
     [Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
    public static HostingEnvironment GetDefinedEnvironment(this HostingEnvironment environment) =>
        Enum.IsDefined(environment) ? environment : HostingEnvironment.Development;
}
