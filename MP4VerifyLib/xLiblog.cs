/*
 * Defines the log levels and the callback signature through which a level and a message string can
 * be handed to a log handler.
 */
using System.Security.Permissions;

/******************************************************************************
**                                 Classes                                   **
******************************************************************************/
namespace MP4VerifyLib
{
    /// <summary>
    /// ログレベル
    /// </summary>
    public enum LiblogLevel
    {
        /// <summary>
        /// Levels rise in steps of 100, from NONE (0) to ALL (600).
        /// </summary>
        NONE = 0,
        FATAL = 100,
        ERROR = 200,
        WARN = 300,
        INFO = 400,
        DEBUG = 500,
        ALL = 600
    };

    /// <summary>
    /// ＤＬＬエラーログ用デリゲート
    /// </summary>
    /// <param name="level">レベル</param>
    /// <param name="logmsg">エラーログ</param>
    public delegate void LiblogEventHandler( LiblogLevel level, string logmsg );

}
