using System;

namespace NationalInstruments
{
    /// <summary>
    /// The kind of fault that an error reports.
    /// </summary>
    public enum ErrorType
    {
        MeasurementStudioResource,
        Framework,
        Background,
        Message,
        Unexpected
    }

    /// <summary>
    /// An error that carries a suggestion for the user.
    /// </summary>
    public class MStudioException : Exception
    {
        public MStudioException(string message, string suggestion, ErrorType errorType = ErrorType.Message)
            : base(message)
        {
            Suggestion = suggestion;
            ErrorType = errorType;
        }

        public string Suggestion { get; private set; }

        public ErrorType ErrorType { get; private set; }
    }

    /// <summary>
    /// Thrown when the host does not offer a service that a wizard needs.
    /// </summary>
    public class ServiceException : MStudioException
    {
        public ServiceException(Type service, string suggestion, ErrorType errorType = ErrorType.Framework)
            : base(String.Format("The service {0} is not available.", service.FullName), suggestion, errorType)
        {
        }
    }
}
