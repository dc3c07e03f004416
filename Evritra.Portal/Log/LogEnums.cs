/*
 * Severity scales for logging, where higher numbers are more verbose and LogLevel adds All and Off
 * bounds.
 */
namespace Evritra.Portal.Log
{
    public enum LogLevel
    {
        All = 6,
        Debug = 5,
        Info = 4,
        Warn = 3,
        Error = 2,
        Fatal = 1,
        Off = 0,
    }

    public enum LogType
    {
        Debug = 5,
        Info = 4,
        Warn = 3,
        Error = 2,
        Fatal = 1,
    }
}
