/*
 * Static logging hub. Internal callers report messages at a fixed level, and OnLogEvent forwards
 * each one to LogEvent subscribers, prefixed with TabCount tab characters, when its level passes
 * the OutputLevel filter. Subscription uses compare-and-swap loops. The indentation counter and
 * the filter level are static, so every caller shares them.
 */
namespace MP4VerifyLib
{
	using System;
	using System.Text;
	using System.Threading;
	using System.Security.Permissions;

	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust")]
	public sealed class Liblog
	{
		#region Event
		private static LiblogEventHandler _logevent;
		/// <summary>
		/// Log出力イベント定義
		/// </summary>
		public static event LiblogEventHandler LogEvent
		{
			// Subscribing builds a combined delegate from the current value and installs it only
			// if _logevent is still unchanged. If another thread swapped it in the meantime, the
			// loop retries with the newer value so no subscription is lost.
			add
			{
				LiblogEventHandler prev = _logevent;
				LiblogEventHandler comparand;

				do
				{
					comparand = prev;
					LiblogEventHandler result = (LiblogEventHandler)Delegate.Combine(comparand, value);
					prev = Interlocked.CompareExchange<LiblogEventHandler>(ref _logevent, result, comparand);
				}
				while (prev != comparand);
			}
			// Same retry loop as add, but using Delegate.Remove; removing a handler that was never
			// added leaves the invocation list as it was.
			remove
			{
				LiblogEventHandler prev = _logevent;
				LiblogEventHandler comparand;
	
				do
				{
					comparand = prev;
					LiblogEventHandler result = (LiblogEventHandler)Delegate.Remove(comparand, value);
					prev = Interlocked.CompareExchange<LiblogEventHandler>(ref _logevent, result, comparand);
				}
				while (prev != comparand);
			}
		}
		
		private static void OnLogEvent(LiblogLevel level, string logmsg)
		{
			// _logevent is read once into a local, so a handler removed on another thread cannot
			// leave the call below with null.
			LiblogEventHandler logevent = _logevent;
			if (logevent != null)
			{
				// A message is delivered only when its level's integer value does not exceed
				// OutputLevel's; the static constructor starts OutputLevel at ALL.
				if ((int)(level) <= (int)(OutputLevel))
				{
					StringBuilder	strLog = new StringBuilder();
					// Adds one tab per TabCount step; for example, TabCount 2 turns "msg" into
					// "\t\tmsg".
					if (_tabcount>0)
					{
						for (int i=0;i<_tabcount;i++)
						{
							strLog.Append("\t");
						}
					}
					strLog.Append(logmsg);

					string outmsg = strLog.ToString();

					logevent(level, outmsg);
				}
			}
		}

		#endregion
		#region property
		/// <summary>tab数</summary>
		private static int _tabcount;
		/// <summary>tab数</summary>
		public static int TabCount
		{
			get { return _tabcount; }
			set { _tabcount = value; }
		}

		/// <summary>Output Level</summary>
		private static LiblogLevel _outputlevel;
		/// <summary>Output Level</summary>
		public static LiblogLevel OutputLevel
		{
			get { return _outputlevel; }
			set { _outputlevel = value; }
		}

		#endregion
		#region constructor
		/// <summary>
		/// Private制限
		/// </summary>
		private Liblog()
		{
		}
		/// <summary>
		/// static
		/// </summary>
		static Liblog()
		{
			_tabcount = 0;
			_outputlevel = LiblogLevel.ALL;
		}
		#endregion
		/// <summary>
		/// Tab追加
		/// </summary>
		internal static void IncTab()
		{
			//Tab追加
			_tabcount++;
		}
		/// <summary>
		/// Tab削除
		/// </summary>
		internal static void DecTab()
		{
			//Tab削除
			_tabcount--;
			// The count is clamped so that an extra DecTab cannot leave it negative.
			if (_tabcount < 0)
			{
				_tabcount = 0;
			}
		}

		/// <summary>
		/// Fatalログ
		/// </summary>
		/// <param name="logmsg">ログメッセージ</param>
		internal static void FatalLog(string logmsg)
		{
			OnLogEvent(LiblogLevel.FATAL, logmsg);
		}
		/// <summary>
		/// Errorログ
		/// </summary>
		/// <param name="logmsg">ログメッセージ</param>
		internal static void ErrorLog(string logmsg)
		{
			OnLogEvent(LiblogLevel.ERROR, logmsg);
		}
		/// <summary>
		/// Warnログ
		/// </summary>
		/// <param name="logmsg">ログメッセージ</param>
		internal static void WarnLog(string logmsg)
		{
			OnLogEvent(LiblogLevel.WARN, logmsg);
		}
		/// <summary>
		/// Infoログ
		/// </summary>
		/// <param name="logmsg">ログメッセージ</param>
		internal static void InfoLog(string logmsg)
		{
			OnLogEvent(LiblogLevel.INFO, logmsg);
		}
		/// <summary>
		/// Debugログ
		/// </summary>
		/// <param name="logmsg">ログメッセージ</param>
		internal static void DebugLog(string logmsg)
		{
			OnLogEvent(LiblogLevel.DEBUG, logmsg);
		}
		/// <summary>
		/// Exception logging
		/// </summary>
		/// <param name="ex">exception</param>
		internal static void DebugLog_Exception(Exception ex)
		{
			// A null exception logs nothing. Otherwise the message, each nested inner exception
			// message and the stack trace are joined with newlines into one debug entry.
			string exstr = string.Empty;
			if (ex != null)
			{
				//exception
				exstr = ex.Message;

				//innerexception
				if (ex.InnerException != null)
				{
					exstr = exstr + Environment.NewLine + GetInnerExceptionMessage(ex.InnerException);
				}

				//stacktrace
				exstr = exstr + Environment.NewLine + ex.StackTrace;

				DebugLog(exstr);
			}
		}

		/// <summary>
		/// Recurses down the InnerException chain, putting one message per line, outermost first.
		/// </summary>
		private static string GetInnerExceptionMessage(Exception ex)
		{
			string retstr = string.Empty;
			if (ex != null)
			{
				retstr = ex.Message;
				if (ex.InnerException != null)
				{
					retstr = retstr + Environment.NewLine + GetInnerExceptionMessage(ex.InnerException);
				}
			}
			return (retstr);
		}
	}
}
