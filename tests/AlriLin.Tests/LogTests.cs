/*
 * Checks the static Log class. Each test points its path fields at a fresh temporary directory and
 * resets its level, cache switch, size limit and cache text. Log's state is static, so every test
 * rewrites all of it before logging. The assembly attribute keeps tests from running at once and
 * changing these fields under one another.
 */
using System.IO;
using AlriLin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LogTests
{
    /// <summary>
    /// Resets every Log field a test may change, so no setting carries over from an earlier test,
    /// and returns the new log path.
    /// </summary>
    private static string UseNewLogFile(BTBCOLLogLevel level, bool bDisableCache)
    {
        // A random new directory guarantees no log file exists yet; the tests rely on the file
        // being absent at first.
        string strDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        Log.logFilePath = Path.Combine(strDir, "OutlookPluginDLL.log");
        Log.oldLogFilePath = Log.logFilePath + ".1";
        Log.gCurrentDebugLevel = level;
        Log.bDisableLogCache = bDisableCache;
        // Restores the 10 MiB limit (10 × 1024 × 1024), since the rollover test lowers it to 10.
        Log.maxFileSize = 10485760;
        // Clearing the cache stops text left from an earlier test being flushed into this file.
        Log.glogCacheString = "";
        return Log.logFilePath;
    }

    [Fact]
    public void OnlyMessagesUpToTheLevelAreWritten()
    {
        // At WARNING, an ERROR message is written and a DEBUG one is dropped.
        string strLog = UseNewLogFile(BTBCOLLogLevel.BTBCOL_WARNING, true);
        Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "disk full");
        Log.logMsg(BTBCOLLogLevel.BTBCOL_DEBUG, "selection changed");
        string strText = File.ReadAllText(strLog);
        Assert.Contains("ERROR: disk full", strText);
        Assert.DoesNotContain("selection changed", strText);

        strLog = UseNewLogFile(BTBCOLLogLevel.BTBCOL_NOLOG, true);
        Log.logMsg(BTBCOLLogLevel.BTBCOL_ERROR, "disk full");
        // At NOLOG even an error writes nothing, so the file is never created.
        Assert.False(File.Exists(strLog));
    }

    [Fact]
    public void TheCacheIsWrittenOnceItPassesItsSize()
    {
        string strLog = UseNewLogFile(BTBCOLLogLevel.BTBCOL_TRACE, false);
        Log.logMsg(BTBCOLLogLevel.BTBCOL_INFO, "first");
        // With the cache on, the first message stays in memory and no file exists yet.
        Assert.False(File.Exists(strLog));
        // A message as long as LOGCACHE_SIZE takes the cache past its size. The whole cache,
        // earlier message included, is then written and the cache emptied.
        Log.logMsg(BTBCOLLogLevel.BTBCOL_INFO, new string('x', (int)Log.LOGCACHE_SIZE));
        Assert.Contains("INFO: first", File.ReadAllText(strLog));
        Assert.Equal("", Log.glogCacheString);
    }

    [Fact]
    public void AFullLogRollsOverToLog1AndTheNewOneStartsWithTheDate()
    {
        string strLog = UseNewLogFile(BTBCOLLogLevel.BTBCOL_TRACE, true);
        File.WriteAllText(strLog, "old lines\n");
        // The existing file holds 10 bytes ("old lines\n") against a limit of 10. The next message
        // moves the file to .1 and starts a new one.
        Log.maxFileSize = 10;
        Log.logMsg(BTBCOLLogLevel.BTBCOL_INFO, "new line");
        Assert.Equal("old lines\n", File.ReadAllText(Log.oldLogFilePath));
        string strText = File.ReadAllText(strLog);
        // A new file opens with a date header in MM:dd:yyyy form, followed by a blank line.
        Assert.StartsWith("************* Logging date:" + System.DateTime.Now.ToString("MM:dd:yyyy") + " *************\n\n", strText);
        Assert.Contains("INFO: new line", strText);
    }
}
