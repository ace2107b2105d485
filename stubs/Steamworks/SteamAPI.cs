// Stand-in for Steamworks.NET's SteamAPI: sign-in (only when env STEAM_STANDIN_USER names a user) and the queue of call results that RunCallbacks hands to their CallResults.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static readonly object Lock = new object();

        private static ulong _nextCall = 1;
        private static readonly Dictionary<ulong, object> Results = new Dictionary<ulong, object>();
        private static readonly Dictionary<ulong, ICallResult> Waiting = new Dictionary<ulong, ICallResult>();
        private static readonly Dictionary<ICallResult, ulong> CallOf = new Dictionary<ICallResult, ulong>();

        internal static bool SignedIn { get; private set; }
        internal static CSteamID User { get; private set; }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            Engine.ResetHooks.Add(ResetStandIn);
        }

        // False, as when Steam is not running, unless env STEAM_STANDIN_USER names the signed-in user.
        public static bool Init()
        {
            string user = System.Environment.GetEnvironmentVariable("STEAM_STANDIN_USER");
            lock (Lock)
            {
                SignedIn = !string.IsNullOrEmpty(user);
                if (SignedIn)
                {
                    User = SteamFriends.AddUser(user);
                }
            }
            return SignedIn;
        }

        // Hands each finished call to its CallResult, on the thread that calls RunCallbacks, as Steam does.
        public static void RunCallbacks()
        {
            var ready = new List<(ICallResult callResult, object result)>();
            lock (Lock)
            {
                foreach (ulong call in Waiting.Keys.Where(c => Results.ContainsKey(c)).ToList())
                {
                    ready.Add((Waiting[call], Results[call]));
                    CallOf.Remove(Waiting[call]);
                    Waiting.Remove(call);
                    Results.Remove(call);
                }
            }
            foreach (var (callResult, result) in ready)
            {
                callResult.Deliver(result, false);
            }
        }

        internal static SteamAPICall_t Post(object result)
        {
            lock (Lock)
            {
                ulong call = _nextCall++;
                Results[call] = result;
                return new SteamAPICall_t(call);
            }
        }

        internal static void Register(ICallResult callResult, SteamAPICall_t call)
        {
            lock (Lock)
            {
                if (CallOf.TryGetValue(callResult, out ulong previous))
                {
                    Waiting.Remove(previous);
                    Results.Remove(previous);
                    CallOf.Remove(callResult);
                }
                if (call.m_SteamAPICall == 0)
                {
                    return;
                }
                Waiting[call.m_SteamAPICall] = callResult;
                CallOf[callResult] = call.m_SteamAPICall;
            }
        }

        // Engine.Reset: signed out, no pending calls, no boards found (their entries stay in the file).
        private static void ResetStandIn()
        {
            lock (Lock)
            {
                SignedIn = false;
                User = default;
                Results.Clear();
                Waiting.Clear();
                CallOf.Clear();
                SteamUserStats.Clear();
            }
        }
    }
}
