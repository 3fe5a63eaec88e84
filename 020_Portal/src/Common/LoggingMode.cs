namespace Portal.Common
{
    public enum LoggingMode
    {
        Detailed,
        SingleShortMessage,
        SingleVerboseMessage
    }
}
