// Stand-in for UnityEngine's Social with a local user whose sign-in always succeeds at once.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get { return "LocalUser"; } }
            public string id { get { return "0"; } }

            public void Authenticate(Action<bool> callback) { Authenticate((ok, error) => callback?.Invoke(ok)); }

            public void Authenticate(Action<bool, string> callback)
            {
                authenticated = true;
                callback?.Invoke(true, null);
            }
        }

        static LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        internal static void ResetState() { user = new LocalUser(); }
    }
}
