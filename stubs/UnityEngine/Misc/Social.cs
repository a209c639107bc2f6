// Stand-in for UnityEngine's Social with a local user whose sign-in always succeeds at once.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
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

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }

        static LocalUser user = new LocalUser();

        public static ILocalUser localUser { get { return user; } }

        internal static void ResetState() { user = new LocalUser(); }
    }
}
