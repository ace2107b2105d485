// Stand-in for Steamworks.NET's SteamFriends: the names of the users this stand-in has seen sign in.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamFriends
    {
        private static readonly Dictionary<ulong, string> Names = new Dictionary<ulong, string>();

        // "" for an id no user signed in with.
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            lock (SteamAPI.Lock)
            {
                return Names.TryGetValue(steamIDFriend.m_SteamID, out string name) ? name : "";
            }
        }

        // A stable id made from the user name (FNV-1a), in Steam's individual-account range.
        internal static CSteamID AddUser(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            var id = new CSteamID(76561197960265728UL + hash);
            Names[id.m_SteamID] = name;
            return id;
        }
    }
}
