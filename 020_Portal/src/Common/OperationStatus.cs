namespace Portal.Common
{
    public enum OperationStatus
    {
        Success,
        ServiceError,
        ServiceUnavailable,
        IncorrectArguments,
        UnknownError
    }
}
