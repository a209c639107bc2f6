// Stand-in for Google Play Games' PlayGamesPlatform: only the real-time multiplayer client, which links two local programs over TCP.
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        private readonly LocalRealTimeClient realTime = new LocalRealTimeClient();

        private PlayGamesPlatform() { }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform();
                return instance;
            }
        }

        /// <summary>Makes Play Games the active platform (here: just makes sure the instance exists).</summary>
        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public IRealTimeMultiplayerClient RealTime { get { return realTime; } }

        /// <summary>Sees every message handed to SendMessageToAll, linked or not (tests read what a side sends).</summary>
        public static System.Action<byte[]> Sent;

        /// <summary>Closes any room's sockets without callbacks and forgets the instance.</summary>
        internal static void ResetState()
        {
            if (instance != null) instance.realTime.Shutdown();
            instance = null;
            Sent = null;
        }
    }
}
