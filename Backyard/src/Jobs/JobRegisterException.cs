/*
 * Exceptions raised when a job type, or a job with a settings type, is missing from the registered
 * job set.
 */
namespace Backyard.Jobs;

public class JobRegisterException : Exception
{
    public JobRegisterException(Type jobType)
        : base($"Job not registered, jobType: \"{jobType}\".")
    {
    }

    public JobRegisterException(Type jobType, Type jobSettingsType)
        : base($"Job settings not registered, jobType: \"{jobType}\", jobSettingsType: \"{jobSettingsType}\".")
    {
    }
}
