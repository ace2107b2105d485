// Stand-in for Steamworks.NET's SteamAPI: sign-in (only when env STEAM_STANDIN_USER names a user) and the queue of call results that RunCallbacks hands to their CallResults.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace Steamworks
{
    public static class SteamAPI
    {
        internal static readonly object Lock = new object();

        private static ulong _nextCall = 1;
        private static readonly Dictionary<ulong, object> Results = new Dictionary<ulong, object>();
        private static readonly Dictionary<ulong, (ICallResult callResult, int thread)> Waiting = new Dictionary<ulong, (ICallResult, int)>();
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

        // Hands each finished call to its CallResult. A result is handed over only on the thread that
        // Set it (the game's thread), so handlers never touch game objects from another thread; a call
        // from any other thread (the game's timer) leaves them queued.
        public static void RunCallbacks()
        {
            var ready = new List<(ICallResult callResult, object result)>();
            lock (Lock)
            {
                int thread = Thread.CurrentThread.ManagedThreadId;
                foreach (ulong call in Waiting.Keys.Where(c => Results.ContainsKey(c) && Waiting[c].thread == thread).ToList())
                {
                    ready.Add((Waiting[call].callResult, Results[call]));
                    CallOf.Remove(Waiting[call].callResult);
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
                Waiting[call.m_SteamAPICall] = (callResult, Thread.CurrentThread.ManagedThreadId);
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
