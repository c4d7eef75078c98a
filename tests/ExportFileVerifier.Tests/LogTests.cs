/*
 * Checks that LogSettings survive a save and load through a file, and that the application log
 * (Log) and the library log (Liblog) filter messages by level. The second test points Log at a
 * temp file and sets the two output levels. It then makes one verify call fail in MainForm and
 * registers one certificate in MP4Verifier, and reads the file back. Log and Liblog are static, so
 * the finally block puts back the empty file name and the ALL levels for later tests.
 */
using System.IO;
using MP4VerifyLib;
using Xunit;

namespace ExportFileVerifier.Tests
{
    public class LogTests
    {
        public LogTests()
        {
            MultiLanguage.LoadWords();
        }

        [Fact]
        public void SavedSettingsLoadBothLevels()
        {
            string file = Path.GetTempFileName();
            LogSettings saved = new LogSettings();
            saved.AppLogLevel = LogLevel.WARN;
            saved.LibLogLevel = LiblogLevel.DEBUG;
            saved.SaveSettings(file);

            LogSettings loaded = new LogSettings();
            loaded.LoadSettings(file);
            Assert.Equal(LogLevel.WARN, loaded.AppLogLevel);
            Assert.Equal(LiblogLevel.DEBUG, loaded.LibLogLevel);
        }

        [Fact]
        public void MessagesAboveTheLevelAreDropped()
        {
            Samples samples = new Samples();
            samples.Export();
            string file = Path.GetTempFileName();
            Log.LogFile = file;
            Log.OutputLevel = LogLevel.ERROR;
            Liblog.OutputLevel = LiblogLevel.INFO;
            try
            {
                using (MainForm main = new MainForm())
                {
                    // An invalid row logs an ERROR and the exception at DEBUG.
                    FormTests.Call(main, "VerifyMP4", new object[] { null });
                    MP4Verifier verifier = new MP4Verifier();
                    verifier.AddCertDic(samples.Certificate);
                    verifier.ClearCertDic();
                }
                string log = File.ReadAllText(file);
                Assert.Contains("[APP:ERROR][MainForm:0007]Verify Error", log);
                // With OutputLevel at ERROR the DEBUG exception line is dropped, while the ERROR
                // line itself still passes.
                Assert.DoesNotContain("[APP:DEBUG]", log);
                Assert.Contains("[LIB:INFO][MP4Verifier:0011]certinfo is registered.", log);
                Assert.DoesNotContain("[LIB:DEBUG]", log);
            }
            finally
            {
                Log.LogFile = string.Empty;
                Log.OutputLevel = LogLevel.ALL;
                Liblog.OutputLevel = LiblogLevel.ALL;
            }
        }
    }
}
