// Stand-in for the Facebook SDK's Facebook.Unity.AccessToken: signed in only when the FB_USER setting names a user id.
using System;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public string UserId { get; private set; }

        public static AccessToken CurrentAccessToken
        {
            get
            {
                string user = Environment.GetEnvironmentVariable("FB_USER");
                return string.IsNullOrEmpty(user) ? null : new AccessToken { UserId = user };
            }
        }
    }
}
