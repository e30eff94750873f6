/*
 * Records job types and their configurations in JobRegistrationConfiguration options and, once job
 * execution is enabled, also registers each job type as a scoped service. Both generic RegisterJob
 * overloads funnel into one private method, and in the second the settings type only constrains T.
 * The EnsuresJobRegistration checks read the built options and throw JobRegisterException for a
 * missing type.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Backyard.Jobs;

public static class JobRegistrationExtensions
{
    /// <summary>
    /// Process-wide flag read at registration time: EnableJobExecution must run first, because jobs
    /// registered before it are never added to the container.
    /// </summary>
    private static bool JobExecutionRequired;
    
    public static void EnableJobExecution()
    {
        JobExecutionRequired = true;
    }
    
    public static IServiceCollection RegisterJob<T>(
        this IServiceCollection services,
        Action<IJobConfigurationBuilder>? buildJobConfig = null)
        where T : IJob
    {
        RegisterJob(services, typeof(T), buildJobConfig);

        return services;
    }

    public static IServiceCollection RegisterJob<T, TSettings>(
        this IServiceCollection services,
        Action<IJobConfigurationBuilder>? buildJobConfig = null)
        where T : IJob<TSettings>
        where TSettings : class
    {
        RegisterJob(services, typeof(T), buildJobConfig);

        return services;
    }

    public static void EnsuresJobRegistration<T>(this JobRegistrationConfiguration configuration)
    {
        if (!IsRegistered<T>(configuration))
        {
            throw new JobRegisterException(typeof(T));
        }
    }

    public static void EnsuresJobRegistration<T, TSettings>(this JobRegistrationConfiguration configuration)
        where T : IJob<TSettings>
        where TSettings : class
    {
        // Only the job type is looked up; TSettings only changes the exception message.
        if (!IsRegistered<T>(configuration))
        {
            throw new JobRegisterException(typeof(T), typeof(TSettings));
        }
    }

    private static bool IsRegistered<T>(JobRegistrationConfiguration configuration) => 
        configuration.JobTypes.ContainsKey(typeof(T));

    private static IServiceCollection RegisterJob(this IServiceCollection services, Type jobType,
        Action<IJobConfigurationBuilder>? buildJobConfig)
    {
        var configBuilder = new JobConfigurationBuilder();
        buildJobConfig?.Invoke(configBuilder);

        // The delegate runs when the options are first built; TryAdd keeps the first configuration
        // registered for a job type and ignores later duplicates.
        services.Configure<JobRegistrationConfiguration>(x => 
            x.JobTypes.TryAdd(jobType, configBuilder.Build()));

        if (JobExecutionRequired)
        {
            // TryAddScoped skips a type that is already in the container.
            services.TryAddScoped(jobType);
        }

        return services;
    }
}
