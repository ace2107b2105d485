/*
 * Wraps Steam leaderboard calls in static methods around one board handle. Init requests the board
 * asynchronously, and its callback stores the handle in currentLeaderboard and sets isReady.
 * InitTimer creates one persistent instance whose Update pumps SteamAPI.RunCallbacks, which is
 * what makes every CallResult handler here fire. Download methods convert Steam entries into
 * PlayerLeaderboardEntry lists and hand them to a SteamLeaderboardFrontEnd. Uploads are refused
 * until isReady is true. UpdateScoreAndGetPlayerEntry chains an upload into GetPlayerEntry, which
 * reports the user's new rank back to the front end.
 */
using System.Collections.Generic;
using Steamworks;

public class SteamLeaderboard : UnityEngine.MonoBehaviour
{
    private const string LEADERBOARD_NAME = "Early Access 2019";
    /// <summary>
    /// With KeepBest, Steam keeps the stored score unless the new one ranks better by the board's
    /// sort order.
    /// </summary>
    private const ELeaderboardUploadScoreMethod LEADERBOARD_UPLOAD_METHOD = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest;
    private const ELeaderboardUploadScoreMethod LEADERBOARD_FORCE_UPDATE_METHOD = ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate;
    private const ELeaderboardDataRequest LEADERBOARD_DATA_REQUEST = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;

    /// <summary>
    /// Static, so the ready state and board handle outlive scene loads and are shared by every
    /// caller.
    /// </summary>
    private static bool isReady = false;
    private static SteamLeaderboard_t currentLeaderboard;

    /// <summary>
    /// All three download methods share this one CallResult, so calling Set for a new download
    /// replaces any download still pending on it.
    /// </summary>
    private static CallResult<LeaderboardScoresDownloaded_t> leaderboardDownloadResult = new CallResult<LeaderboardScoresDownloaded_t>();
    private static CallResult<LeaderboardFindResult_t> findResult = new CallResult<LeaderboardFindResult_t>();
    private static CallResult<LeaderboardScoreUploaded_t> uploadResult = new CallResult<LeaderboardScoreUploaded_t>();

    private static SteamLeaderboard timer1;

    /// <summary>
    /// Does nothing unless Steam is initialised; isReady turns true only when the find call
    /// completes and has found the board.
    /// </summary>
    public static void Init()
    {
        if (SteamManager.Initialized)
        {
            // The find call is asynchronous: it returns a call handle at once, and its result
            // arrives later through RunCallbacks.
            SteamAPICall_t steamAPICall_T = SteamUserStats.FindLeaderboard(LEADERBOARD_NAME);
            findResult.Set(steamAPICall_T, (pCallback, failure) =>
            {
                UnityEngine.Debug.Log("STEAM LEADERBOARDS: Found - " + pCallback.m_bLeaderboardFound + " leaderboardID - " + pCallback.m_hSteamLeaderboard.m_SteamLeaderboard);
                currentLeaderboard = pCallback.m_hSteamLeaderboard;
                UnityEngine.Debug.Log("STEAM LEADERBOARDS: " + currentLeaderboard);
                isReady = !failure && pCallback.m_bLeaderboardFound != 0;
            });

            InitTimer();
        }
    }

    public static bool IsReady()
    {
        return isReady;
    }

    public static string GetName()
    {
        return LEADERBOARD_NAME;
    }

    public static void GetTopTenLeaderboardEntries(SteamLeaderboardFrontEnd frontEnd)
    {
        if (SteamManager.Initialized)
        {
            // For a global request, the start and end are 1-based ranks and both are included, so
            // this asks for ranks 1 through 10.
            SteamAPICall_t steamAPICall_T = DownloadEntries(currentLeaderboard, 1, 10);
            leaderboardDownloadResult.Set(steamAPICall_T, (pCallback, failure) =>
            {
                List<PlayerLeaderboardEntry> newEntries = new List<PlayerLeaderboardEntry>();
                // Because the loop checks failure, a failed call produces an empty list, which is
                // still passed back and clears the front end's cached text.
                for (int i = 0; !failure && i < pCallback.m_cEntryCount; i++)
                {
                    LeaderboardEntry_t leaderboardEntry_T;
                    // A one-int buffer for entry details; the details are never read here.
                    int[] pDetails = new int[1];
                    SteamUserStats.GetDownloadedLeaderboardEntry(
                       pCallback.m_hSteamLeaderboardEntries,
                       i, out leaderboardEntry_T, pDetails, 1);

                    // Entries with a zero user id are dropped, so the list can hold fewer than
                    // m_cEntryCount entries.
                    if (leaderboardEntry_T.m_steamIDUser.m_SteamID > 0)
                    {
                        var entry = new PlayerLeaderboardEntry(
                        GetUserName(leaderboardEntry_T.m_steamIDUser),
                        leaderboardEntry_T.m_nScore,
                        leaderboardEntry_T.m_nGlobalRank);

                        newEntries.Add(entry);
                    }
                }

                // The result is passed back without fadeIn, so it is cached only until a
                // StartFadeIn call displays it.
                frontEnd.PassBackScores(newEntries);
            });
        }
    }

    public static void GetPlayerEntry()
    {
        // An array holding only the local user's id, so the download returns at most that one
        // entry.
        CSteamID[] steamUserIds = new CSteamID[]
        {
            SteamUser.GetSteamID()
        };

        SteamAPICall_t steamAPICall_T = SteamUserStats.DownloadLeaderboardEntriesForUsers(currentLeaderboard, steamUserIds, steamUserIds.Length);
        leaderboardDownloadResult.Set(steamAPICall_T, (pCallback, failure) =>
        {
            UnityEngine.Debug.Log("Getting surrounding entries " + pCallback.m_cEntryCount);

            // If the user has no entry, the count is 0 and nothing is passed back, so the front
            // end's rank stays 0 and its polling coroutine keeps waiting.
            for (int i = 0; !failure && i < pCallback.m_cEntryCount; i++)
            {
                LeaderboardEntry_t leaderboardEntry_T;
                int[] pDetails = new int[1];
                SteamUserStats.GetDownloadedLeaderboardEntry(
                   pCallback.m_hSteamLeaderboardEntries,
                   i, out leaderboardEntry_T, pDetails, 1);

                UnityEngine.Debug.Log(leaderboardEntry_T.m_nGlobalRank);

                // This method has no front-end parameter, so it searches the scene for one on each
                // result; that search needs a SteamLeaderboardFrontEnd in the scene.
                UnityEngine.GameObject
                .FindObjectOfType<SteamLeaderboardFrontEnd>()
                .PassBackPlayerEntry(leaderboardEntry_T.m_nGlobalRank);
            }
        });
    }

    public static void GetSurroundingEntries(int playerEntry, SteamLeaderboardFrontEnd frontEnd, bool fadeIn)
    {
        // The window is ten ranks either side of the player: for a player at rank 25, this
        // requests ranks 15 through 35, up to 21 entries.
        SteamAPICall_t steamAPICall_T = DownloadEntries(currentLeaderboard, playerEntry - 10, playerEntry + 10);
        leaderboardDownloadResult.Set(steamAPICall_T, (pCallback, failure) =>
        {
            List<PlayerLeaderboardEntry> newEntries = new List<PlayerLeaderboardEntry>();

            UnityEngine.Debug.Log("Getting surrounding entries");

            for (int i = 0; !failure && i < pCallback.m_cEntryCount; i++)
            {
                LeaderboardEntry_t leaderboardEntry_T;
                int[] pDetails = new int[1];
                SteamUserStats.GetDownloadedLeaderboardEntry(
                   pCallback.m_hSteamLeaderboardEntries,
                   i, out leaderboardEntry_T, pDetails, 1);

                if (leaderboardEntry_T.m_steamIDUser.m_SteamID > 0)
                {
                    var entry = new PlayerLeaderboardEntry(
                    GetUserName(leaderboardEntry_T.m_steamIDUser),
                    leaderboardEntry_T.m_nScore,
                    leaderboardEntry_T.m_nGlobalRank);

                    newEntries.Add(entry);
                }
            }

            // Shown as the regular board, fading in text and box when asked.
            frontEnd.PassBackScores(newEntries, false, fadeIn, true);
        });
    }

    /// <summary>
    /// Every download here is a global, rank-based request on the given board.
    /// </summary>
    private static SteamAPICall_t DownloadEntries(SteamLeaderboard_t leaderboard_T, int startingEntry, int endingEntry)
    {
        return SteamUserStats.DownloadLeaderboardEntries(leaderboard_T, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, startingEntry, endingEntry);
    }  

    private static SteamAPICall_t DownloadEntries(int startingEntry, int endingEntry)
    {
        return SteamUserStats.DownloadLeaderboardEntries(currentLeaderboard, ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, startingEntry, endingEntry);
    }

    /// <summary>
    /// Resolves a Steam id to the persona name the Friends API reports for it.
    /// </summary>
    private static string GetUserName(CSteamID steamID)
    {
        return SteamFriends.GetFriendPersonaName(steamID);
    }

    public static void UpdateScore(int score)
    {
        // Before the find callback succeeds there is no valid board handle, so the score is only
        // logged and dropped.
        if (!isReady)
        {
            UnityEngine.Debug.Log("Error uploading score to steam leaderboard " + LEADERBOARD_NAME);
            return;
        }

        UnityEngine.Debug.Log("uploading score (" + score + ") to steam leaderboard (" + LEADERBOARD_NAME + ")");
        // No detail ints are sent with the score (null buffer, count 0).
        SteamAPICall_t steamAPICall_T = SteamUserStats.UploadLeaderboardScore(currentLeaderboard, LEADERBOARD_UPLOAD_METHOD, score, null, 0);
        uploadResult.Set(steamAPICall_T, OnLeaderboardUploadResult);
    }

    public static void UpdateScoreAndGetPlayerEntry(int score)
    {
        // If the board is not ready, this returns early and no rank is ever fetched, so the front
        // end's GetSurroundingEntries coroutine keeps polling.
        if (!isReady)
        {
            UnityEngine.Debug.Log("Error uploading score to steam leaderboard " + LEADERBOARD_NAME);
            return;
        }

        UnityEngine.Debug.Log("uploading score (" + score + ") to steam leaderboard (" + LEADERBOARD_NAME + ")");
        SteamAPICall_t steamAPICall_T = SteamUserStats.UploadLeaderboardScore(currentLeaderboard, LEADERBOARD_UPLOAD_METHOD, score, null, 0);
        uploadResult.Set(steamAPICall_T, OnLeaderboardUploadResultAndGetPlayerEntry);
    }

    private static void OnLeaderboardUploadResult(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        UnityEngine.Debug.Log("STEAM LEADERBOARDS: failure - " + failure + " Completed - " + pCallback.m_bSuccess + " NewScore: " +pCallback.m_nGlobalRankNew +" Score " +pCallback.m_nScore +" HasChanged - " + pCallback.m_bScoreChanged);
    }

    /// <summary>
    /// GetPlayerEntry runs even when the upload failed, so the rank it reports reflects whatever
    /// score Steam has stored.
    /// </summary>
    private static void OnLeaderboardUploadResultAndGetPlayerEntry(LeaderboardScoreUploaded_t pCallback, bool failure)
    {
        UnityEngine.Debug.Log("STEAM LEADERBOARDS: failure - " + failure + " Completed - " + pCallback.m_bSuccess + " NewScore: " + pCallback.m_nGlobalRankNew + " Score " + pCallback.m_nScore + " HasChanged - " + pCallback.m_bScoreChanged);
        GetPlayerEntry();
    }

    public static void InitTimer()
    {
        // The callbacks run from this kept-alive component's Update, on the main thread, as their
        // handlers touch Unity objects; one serves every later Init.
        if (timer1 == null)
        {
            // The created GameObject exists only to host Update; DontDestroyOnLoad keeps callback
            // pumping alive across scene changes.
            timer1 = new UnityEngine.GameObject("SteamLeaderboard").AddComponent<SteamLeaderboard>();
            DontDestroyOnLoad(timer1.gameObject);
        }
    }

    private void Update()
    {
        // Runs every frame on any active SteamLeaderboard component; without it, no find, download
        // or upload handler would run.
        SteamAPI.RunCallbacks();
    }
}
