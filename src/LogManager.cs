/*
 * Logging entry points that Main calls: initialise at the start of startup and close on
 * application quit.
 */
using UnityEngine;
using System.IO;

public class LogManager : Singleton<LogManager>
{
    StreamWriter mFS;
    string mLogString = string.Empty;
    public void initialise()
    {
    }

    public void log(string content)
    {
    }

    public void flush()
    {
    }

    public void close()
    {
    }

    void handleLog(string message, string stackTrace, LogType type)
    {
    }
}
