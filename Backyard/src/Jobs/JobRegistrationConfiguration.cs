/*
 * Options object mapping each registered job type to its configuration, filled through the options
 * pipeline.
 */
namespace Backyard.Jobs;

public sealed class JobRegistrationConfiguration
{
    /// <summary> Job type sequence. Uses for background jobs schedule. </summary>
    public IDictionary<Type, JobConfiguration> JobTypes { get; } = new Dictionary<Type, JobConfiguration>();
}
