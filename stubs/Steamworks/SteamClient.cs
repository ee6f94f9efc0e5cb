// Stand-in for Steamworks.NET (SteamFriends, SteamUtils): the local user's name and a fixed app id.
using System;

namespace Steamworks
{
    public static class SteamFriends
    {
        /// <summary>The name of the account running the game.</summary>
        public static string GetPersonaName()
        {
            return Environment.UserName;
        }
    }

    public static class SteamUtils
    {
        /// <summary>Stand-in app id: Steam's public test app, 480.</summary>
        public static AppId_t GetAppID()
        {
            return new AppId_t(480);
        }
    }
}
