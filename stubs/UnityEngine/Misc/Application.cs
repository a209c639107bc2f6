// Stand-in for UnityEngine's Application: a Linux player with no browser; Quit asks the host
// loop to stop.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>The last address OpenURL was given (null if none).</summary>
        public static string LastOpenedURL;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        /// <summary>No browser here: prints "OpenURL: url" and keeps it in LastOpenedURL.</summary>
        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit() { EngineHost.Quit(); }

        internal static void ResetState() { targetFrameRate = -1; LastOpenedURL = null; }
    }
}
