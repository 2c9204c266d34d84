namespace LtfsMgmtLib.Base
{
    /// <summary>
    /// Severity of a log message, in the order of the letters E W I D T that end LTFS message
    /// ids; None logs nothing.
    /// </summary>
    public enum EMessageLevel
    {
        None,
        Error,
        Warning,
        Info,
        Debug,
        Trace
    }
}
