// Stand-in for Google Play Games' client configuration (GooglePlayGames.BasicApi): nothing to configure here.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
    }
}
