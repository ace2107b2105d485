// Stand-in for Steamworks.NET's SteamUser: the signed-in user's id.
namespace Steamworks
{
    public static class SteamUser
    {
        public static CSteamID GetSteamID()
        {
            lock (SteamAPI.Lock)
            {
                return SteamAPI.User;
            }
        }
    }
}
