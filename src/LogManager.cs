/*
 * Logging entry points that Main calls: initialise at the start of startup opens log.txt in
 * persistentDataPath and collects every Debug message; flush writes what was collected, and close,
 * on application quit, flushes and closes the file.
 */
using UnityEngine;
using System.IO;

public class LogManager : Singleton<LogManager>
{
    StreamWriter mFS;
    string mLogString = string.Empty;
    public void initialise()
    {
        mFS = new StreamWriter(Path.Combine(Application.persistentDataPath, "log.txt"), true);
        Application.logMessageReceived += handleLog;
    }

    public void log(string content)
    {
        mLogString += content + "\n";
    }

    public void flush()
    {
        if (mFS == null)
        {
            return;
        }
        mFS.Write(mLogString);
        mFS.Flush();
        mLogString = string.Empty;
    }

    public void close()
    {
        Application.logMessageReceived -= handleLog;
        flush();
        if (mFS != null)
        {
            mFS.Close();
            mFS = null;
        }
    }

    void handleLog(string message, string stackTrace, LogType type)
    {
        log("[" + type + "] " + message + (type == LogType.Log ? string.Empty : "\n" + stackTrace));
    }
}
