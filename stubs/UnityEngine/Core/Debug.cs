// Headless stand-in for the Unity engine: Debug, logging to the console and to Application.logMessageReceived.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Log and LogWarning give logMessageReceived an empty stack trace here; Unity passes the
        /// calling stack.
        /// </summary>
        public static void Log(object message) { Write(message, LogType.Log, ""); }
        public static void LogWarning(object message) { Write(message, LogType.Warning, ""); }
        public static void LogError(object message) { Write(message, LogType.Error, Environment.StackTrace); }
        public static void LogException(Exception exception) { Write(exception.GetType().Name + ": " + exception.Message, LogType.Exception, exception.StackTrace ?? ""); }

        static void Write(object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.RaiseLog(text, stackTrace, type);
        }
    }
}
