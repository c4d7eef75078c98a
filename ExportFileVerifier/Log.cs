/*
 * Routes leveled log messages from anywhere in the program to the subscribers of one static event,
 * prefixing each message with one tab per current indent level. The level helpers, FatalLog
 * through DebugLog, all pass through OnLogEvent, which drops a message when there is no subscriber
 * or its level value exceeds OutputLevel. IncTab and DecTab raise and lower the shared indent
 * count, so paired calls around a step indent the messages logged inside it. LogDir and LogFile
 * are only stored here for other code to read; all state is static and shared.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Permissions;

namespace ExportFileVerifier
{
    //************************************************************************
    //<remarks>
    //ログ出力用static class
    //</remarks>
    //************************************************************************
    [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
    public sealed class Log
    {
        public const string LOG_DIR = "LOG";

        private Log()
        {
        }

        //--------------------------------------------------------------------
        // --ログ出力に使用するイベントハンドラ--
        //--------------------------------------------------------------------
        private static LogEventHandler m_LogEventHandler = null;
        /// <summary>
        /// Delegate.Combine and Delegate.Remove return new delegates, so each add or remove
        /// replaces m_LogEventHandler, and removing the last subscriber sets it back to null.
        /// </summary>
        public static event LogEventHandler LogEvent
        {
            add
            {
                m_LogEventHandler = (LogEventHandler)Delegate.Combine(m_LogEventHandler, value);
            }
            remove
            {
                m_LogEventHandler = (LogEventHandler)Delegate.Remove(m_LogEventHandler, value);
            }
        }
        //--------------------------------------------------------------------


        //--------------------------------------------------------------------
        // --ログ出力の起爆剤となるイベント--
        //--------------------------------------------------------------------
        private static void OnLogEvent( LogLevel level, String logmsg )
        {
            LogEventHandler logEventHandler = m_LogEventHandler;
            // Levels are compared as integers: a message passes only when its level value is less
            // than or equal to OutputLevel's, and the default ALL admits every level whose value
            // is at or below ALL's.
            if ( ( logEventHandler != null ) && ( (int)level <= (int)OutputLevel ) )
            {
                StringBuilder strbld = new StringBuilder();

                int tabcnt;
                // With _tabcount at 2, the message "start" is sent as "\t\tstart"; a zero or
                // negative count adds no tabs.
                if ( _tabcount > 0 )
                {
                    for ( tabcnt = 0; tabcnt < _tabcount; tabcnt++ )
                    {
                        strbld.Append( "\t" );
                    }
                }
                strbld.Append(logmsg);

                String outputLogMsg = strbld.ToString();

                // The handler was copied above, so a handler removed on another thread cannot
                // leave this call with null.
                logEventHandler( level, outputLogMsg );
            }
        }
        //--------------------------------------------------------------------


        //-------------------------------------------
        // インデントの深さ
        //-------------------------------------------
        private static int _tabcount = 0;
        public static int TabCount
        {
            get { return _tabcount; }
            // Accepts any value, including negatives, unlike DecTab, which clamps at zero; a
            // negative count simply gives no indent.
            set { _tabcount = value; }
        }


        //-------------------------------------------
        // 出力するログの最大レベル
        //-------------------------------------------
        private static LogLevel _outputlevel = LogLevel.ALL;
        public static LogLevel OutputLevel
        {
            get { return _outputlevel; }
            // Messages whose level value is above this are dropped; a change affects every later
            // log call on every thread.
            set { _outputlevel = value; }
        }


        //-------------------------------------------
        // LOGフォルダ(ログで使用)
        //-------------------------------------------
        private static string _logDir = string.Empty;
        /// <summary>
        /// Only stored here; none of this class's logging reads it.
        /// </summary>
        public static string LogDir
        {
            get { return _logDir; }
            set { _logDir = value; }
        }


        //-------------------------------------------
        // LOGファイル名(ログで使用)
        //-------------------------------------------
        private static string _logFile = string.Empty;
        public static string LogFile
        {
            get { return _logFile; }
            set { _logFile = value; }
        }


        //インデント進める
        internal static void IncTab()
        {
            _tabcount++;
        }
        //インデント戻す
        internal static void DecTab()
        {
            // Clamped at zero so an extra DecTab cannot drive the indent negative; an IncTab
            // without a matching DecTab leaves all later messages indented.
            _tabcount--;
            if ( _tabcount < 0 )
            {
                _tabcount = 0;
            }
        }


        //ログ出力
        internal static void FatalLog( string logmsg )
        {
            OnLogEvent( LogLevel.FATAL, logmsg );
        }

        internal static void ErrorLog( string logmsg )
        {
            OnLogEvent( LogLevel.ERROR, logmsg );
        }

        internal static void WarnLog( string logmsg )
        {
            OnLogEvent( LogLevel.WARN, logmsg );
        }

        internal static void InfoLog( string logmsg )
        {
            OnLogEvent( LogLevel.INFO, logmsg );
        }

        internal static void DebugLog( string logmsg )
        {
            OnLogEvent( LogLevel.DEBUG, logmsg );
        }

        /// <summary>
        /// Builds one debug message from the exception's message, then each inner exception's
        /// message on its own line, then the outer stack trace only; a null exception logs nothing.
        /// </summary>
        internal static void DebugLog_Exception( Exception ex )
        {
            string ExceptionMessage = string.Empty;

            if ( ex != null )
            {
                ExceptionMessage = ex.Message;

                if ( ex.InnerException != null )
                {
                    ExceptionMessage += Environment.NewLine + GetInnerExceptionMessage( ex.InnerException );
                }

                ExceptionMessage += Environment.NewLine + ex.StackTrace;

                Log.DebugLog( ExceptionMessage );
            }
        }

        //---------------------------------------------------------------

        private static string GetInnerExceptionMessage( Exception ex )
        {
            string ExceptionMessage = string.Empty;

            if ( ex != null )
            {
                ExceptionMessage = ex.Message;

                if ( ex.InnerException != null )
                {
                    // Recursion follows the InnerException chain to its end, so two levels of
                    // wrapping add two message lines after the outer one.
                    ExceptionMessage += Environment.NewLine + GetInnerExceptionMessage( ex.InnerException );
                }
            }

            return ExceptionMessage;
        }

        //---------------------------------------------------------------
    }
}
