// Stand-in for UnityEngine's Debug: log lines go to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
