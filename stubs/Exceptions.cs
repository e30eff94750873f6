// Stand-in for the EWS Managed API and the Exchange server: the exceptions the project catches or throws.
namespace Microsoft.Exchange.WebServices.Data;

public class ServiceVersionException : Exception
{
}

public class ServiceRequestException : Exception
{
}

public class ServiceXmlSerializationException : Exception
{
}

public class ServiceXmlDeserializationException(string message) : Exception(message)
{
}

public class ServiceResponseException(ServiceResponse response) : Exception(response.ErrorMessage)
{
    public ServiceResponse Response { get; } = response;
}
