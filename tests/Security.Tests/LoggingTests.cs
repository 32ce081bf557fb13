using System.IO;
using System.Linq;
using GfiLogging;
using LandetroLogging;
using Xunit;

namespace Security.Tests
{
    public class LoggingTests
    {
        public LoggingTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void BothNamesWriteFormattedEntriesToTheLogFile()
        {
            LANDETROLog.LogInfo("scan of {0} took {1} s", "PC-01", 12);
            GFILog.LogEntry(GFILogType.Warning, "policy {0} missing", "Default");
            LANDETROLog.LogError("bad {format without args");

            string text = string.Join("\n", Directory.GetFiles(TestEnvironment.LogDir, "*.log").Select(File.ReadAllText));
            Assert.Contains("Info    LoggingTests.BothNamesWriteFormattedEntriesToTheLogFile: scan of PC-01 took 12 s", text);
            Assert.Contains("Warning LoggingTests.BothNamesWriteFormattedEntriesToTheLogFile: policy Default missing", text);
            Assert.Contains("bad {format without args", text);
        }
    }
}
