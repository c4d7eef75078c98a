namespace ExportFileVerifier
{
    /// <summary>
    /// LogEventHandler
    /// </summary>
    /// <param name="level"></param>
    /// <param name="logmsg"></param>
    public delegate void LogEventHandler(LogLevel level, string logmsg);

    /// <summary>
    /// DiscoverMP4EventHandler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void DiscoverMP4EventHandler(object sender, DiscoverMP4EventArgs e);

    /// <summary>
    /// Log Level
    /// </summary>
    public enum LogLevel : int
    {
        /// <summary>
        /// Values rise with verbosity, from NONE at 0 to ALL at 600, so levels can be compared
        /// numerically.
        /// </summary>
        NONE = 0,
        FATAL = 100,
        ERROR = 200,
        WARN = 300,
        INFO = 400,
        DEBUG = 500,
        ALL = 600

    }
}
