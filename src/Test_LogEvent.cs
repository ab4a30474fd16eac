/*
 * Holds empty Unity callbacks and a handler matching Unity's log-callback signature. The handler
 * formats only errors and exceptions into one message for SendLog.
 */
using UnityEngine;

public class Test_LogEvent : MonoBehaviour 
{
    void Awake()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnGUI()
    {
    }

    void HandleLog(string condition, string stackTrace, LogType type)
    {
        // Warnings, asserts and plain logs are ignored.
        if (type == LogType.Error || type == LogType.Exception)
        {
            string str = string.Format("condition = {0} \n stackTrace = {1} \n type = {2}", condition, stackTrace, type);
            SendLog(str);
        }
    }

    void SendLog(string message)
    {
    }
}
