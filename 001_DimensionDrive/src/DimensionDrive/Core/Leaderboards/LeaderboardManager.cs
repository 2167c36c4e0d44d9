/*
 * Wraps Steamworks leaderboard calls behind a manager singleton that builds a board name for each
 * level, uploads scores and downloads entries as LBData records. Every operation is a chain of
 * asynchronous call results. The manager asks LeaderBoardSteam to find a board by name. The find
 * handler stores the board handle, then runs a continuation that uploads a score, downloads ranks
 * 1 to 1000, or downloads the local user's own entry. Results arrive only while
 * SteamAPI.RunCallbacks is pumped, which the manager does in the OnUpdate it exposes after
 * registering with GameLogic in InitLB. Each kind of request keeps one pending callback field, so
 * a newer request replaces the callback of an older one still in flight.
 */
using UnityEngine;
using System.Collections.Generic;
using DimensionDrive.Core.GameLogic;
using DimensionDrive.Core.GameLogic.Interfaces;



namespace DimensionDrive.Core.Leaderboards
{
    /// <summary>
    /// Holds one Steamworks call-result dispatcher per request kind and the handle of the board
    /// found most recently. Every upload and download targets that handle, so a find has to
    /// complete before them.
    /// </summary>
    public class LeaderBoardSteam
    {
        /// <summary>
        /// Dispatchers created in Initialize only if Steam is initialized at that point; each
        /// routes a finished Steam request to its handler below.
        /// </summary>
        private Steamworks.CallResult<Steamworks.LeaderboardFindResult_t> lbFindResults = null;
        private Steamworks.CallResult<Steamworks.LeaderboardScoresDownloaded_t> lbDownloadedResCallback = null;
        /// <summary>
        /// A separate dispatcher for the single-user download keeps it routed to
        /// OnPlayerLBEntryDownloaded, even though it returns the same LeaderboardScoresDownloaded_t
        /// type as a page download.
        /// </summary>
        private Steamworks.CallResult<Steamworks.LeaderboardScoresDownloaded_t> lbUserDownloadedResCallback = null;
        private Steamworks.CallResult<Steamworks.LeaderboardScoreUploaded_t> lbScoreUpdatedCallback = null;

        /// <summary>
        /// Result of the last find, whose m_hSteamLeaderboard is the handle used by uploads and
        /// downloads. It starts as a default struct and is reset to one whenever a find fails.
        /// </summary>
        private Steamworks.LeaderboardFindResult_t lfFindCallback = new Steamworks.LeaderboardFindResult_t();

        private System.Action onLbFoundCallback;
        private System.Action<LBData> onLBPlayerEntryDownloaded;
        private System.Action<List<LBData>> onLbEntriedDownloaded;

        /// <summary>
        /// Score held until the pending find completes and OnLBFoundUpdate uploads it.
        /// </summary>
        private int playerPoints;

        private System.Action onLBScoreUpdated;

        public LeaderBoardSteam()
        {

        }


        #region CORE STUFF Main methods
        /// <summary>
        /// Tries to start the Steam API if it is not yet up, logging instead of throwing on
        /// failure. It then creates the dispatchers only when SteamManager reports Steam as
        /// initialized.
        /// </summary>
        public void Initialize()
        {
            try
            {
                if (!SteamManager.Initialized)
                    Steamworks.SteamAPI.Init();
            }
            catch (System.Exception e)
            {
                Debug.Log("Error Initializing Steam: " + e.Message);
            }

            if (SteamManager.Initialized)
            {
                lbFindResults = Steamworks.CallResult<Steamworks.LeaderboardFindResult_t>.Create(OnLBFound);
                lbDownloadedResCallback = Steamworks.CallResult<Steamworks.LeaderboardScoresDownloaded_t>.Create(OnLBResultsDownloaded);
                lbUserDownloadedResCallback = Steamworks.CallResult<Steamworks.LeaderboardScoresDownloaded_t>.Create(OnPlayerLBEntryDownloaded);
                lbScoreUpdatedCallback = Steamworks.CallResult<Steamworks.LeaderboardScoreUploaded_t>.Create(OnLBUpdated);
            }

            playerPoints = 0;

        }

        /// <summary>
        /// Starts a find whose continuation uploads the score, and returns false without doing
        /// anything when Steam is not initialized. Storing the points and the callback after
        /// issuing the find still works, because the find result is delivered only during a later
        /// RunCallbacks.
        /// </summary>
        public bool UpdateLBScore(string leaderBoardName, System.Action callback, int points)
        {
            if (!SteamManager.Initialized)
                return false;

            GetLB(leaderBoardName, OnLBFoundUpdate);
            playerPoints = points;

            onLBScoreUpdated = callback;

            return true;
        }

        /// <summary>
        /// Runs after the find even when it failed, in which case the handle is default.
        /// </summary>
        void OnLBFoundUpdate()
        {
            // Three detail integers travel with the score, and the array length is passed as their
            // count.
            int[] details = new int[] { 0, 1, 2 };

            // KeepBest tells Steam to keep the player's stored score when it is higher than the
            // uploaded one.
            Steamworks.SteamAPICall_t hSteamAPICall = Steamworks.SteamUserStats.UploadLeaderboardScore(lfFindCallback.m_hSteamLeaderboard, Steamworks.ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, playerPoints, details, details.Length);
            lbScoreUpdatedCallback.Set(hSteamAPICall);

        }

        /// <summary>
        /// On failure it logs the returned score, board and changed flag. The caller's callback
        /// runs only when the upload succeeded with no IO failure.
        /// </summary>
        void OnLBUpdated(Steamworks.LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
        {
            // callback param contains the updated score if needed (in case it's request with flag k_DownloadScoresFlagAroundUser)
            if (pCallback.m_bSuccess != 1 || bIOFailure)
                Debug.Log("There was an error updating the highscore on the LB. Score: " + pCallback.m_nScore + " - LB: " + pCallback.m_hSteamLeaderboard + " - ScoreChanged:  " + pCallback.m_bScoreChanged);
            else
                onLBScoreUpdated();
        }

        /// <summary>
        /// Replaces any pending find callback, then issues the find. When Steam is not initialized
        /// it returns false and never calls back.
        /// </summary>
        public bool GetLB(string leaderboardName, System.Action callback)
        {
            if (!SteamManager.Initialized)
                return false;

            onLbFoundCallback = callback;

            Steamworks.SteamAPICall_t hSteamAPICall = Steamworks.SteamUserStats.FindLeaderboard(leaderboardName);
            lbFindResults.Set(hSteamAPICall);
            return true;
        }

        /// <summary>
        /// The stored handle is replaced on success and cleared on failure; the caller's callback
        /// fires either way.
        /// </summary>
        void OnLBFound(Steamworks.LeaderboardFindResult_t pCallback, bool bIOFailure)
        {
            if (pCallback.m_bLeaderboardFound != 1 || bIOFailure)
            {
                Debug.Log("There was an error retrieving the LB");
                lfFindCallback = new Steamworks.LeaderboardFindResult_t();
            }
            else
                lfFindCallback = pCallback;

            onLbFoundCallback();

        }

        /// <summary>
        /// Requests only the local user's entry from the board found last, passing a user count of
        /// one.
        /// </summary>
        public bool GetLBPlayerEntry(System.Action<LBData> callback)
        {
            if (!SteamManager.Initialized)
                return false;

            // Download as well Player entry
            Steamworks.CSteamID[] usersSteamID = new Steamworks.CSteamID[] { Steamworks.SteamUser.GetSteamID() };

            Steamworks.SteamAPICall_t hSteamAPICall = Steamworks.SteamUserStats.DownloadLeaderboardEntriesForUsers(lfFindCallback.m_hSteamLeaderboard, usersSteamID, 1);
            lbUserDownloadedResCallback.Set(hSteamAPICall);

            onLBPlayerEntryDownloaded = callback;

            return true;
        }


        /// <summary>
        /// Reads only entry 0 of the download and hands it on as a single LBData. The UGC handle
        /// and user ID are stored as strings. No detail values are copied, only their count.
        /// </summary>
        void OnPlayerLBEntryDownloaded(Steamworks.LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
        {
            Steamworks.LeaderboardEntry_t lbEntry = new Steamworks.LeaderboardEntry_t();

            List<LBData> lbData = new List<LBData>();

            Steamworks.SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, 0, out lbEntry, null, 0);

            LBData data = new LBData();

            data.rank = lbEntry.m_nGlobalRank;
            data.userName = Steamworks.SteamFriends.GetFriendPersonaName(lbEntry.m_steamIDUser);
            data.steamID = lbEntry.m_steamIDUser.ToString();
            data.score = lbEntry.m_nScore;
            data.data = lbEntry.m_hUGC.ToString();
            data.details = lbEntry.m_cDetails;

            onLBPlayerEntryDownloaded(data);
        }

        /// <summary>
        /// Downloads global ranks min through max from the board found last; the manager passes 1
        /// and 1000.
        /// </summary>
        public bool GetLBEntries(int min, int max, System.Action<List<LBData>> callback)
        {
            if (!SteamManager.Initialized)
                return false;

            Steamworks.SteamAPICall_t hSteamAPICall = Steamworks.SteamUserStats.DownloadLeaderboardEntries(lfFindCallback.m_hSteamLeaderboard, Steamworks.ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, min, max);
            lbDownloadedResCallback.Set(hSteamAPICall);

            onLbEntriedDownloaded = callback;

            return true;

        }

        /// <summary>
        /// Converts every downloaded entry, in the order Steam returned them, into an LBData list.
        /// A count of zero yields an empty list, which is still handed to the callback.
        /// </summary>
        void OnLBResultsDownloaded(Steamworks.LeaderboardScoresDownloaded_t pCallback, bool bIOFailure)
        {

            Steamworks.LeaderboardEntry_t lbEntry = new Steamworks.LeaderboardEntry_t();

            List<LBData> lbData = new List<LBData>();

            for (int i = 0; i < pCallback.m_cEntryCount; i++)
            {

                Steamworks.SteamUserStats.GetDownloadedLeaderboardEntry(pCallback.m_hSteamLeaderboardEntries, i, out lbEntry, null, 0);

                LBData data = new LBData();

                data.rank = lbEntry.m_nGlobalRank;
                data.userName = Steamworks.SteamFriends.GetFriendPersonaName(lbEntry.m_steamIDUser);
                data.steamID = lbEntry.m_steamIDUser.ToString();
                data.score = lbEntry.m_nScore;
                data.data = lbEntry.m_hUGC.ToString();
                data.details = lbEntry.m_cDetails;

                lbData.Add(data);

            }

            onLbEntriedDownloaded(lbData);

        }

        /// <summary>
        /// Pumps Steam so that queued call results reach the handlers above; no request in this
        /// class completes without it.
        /// </summary>
        public void OnUpdate()
        {
            Steamworks.SteamAPI.RunCallbacks();
        }


        #endregion
    }
    
    /// <summary>
    /// Exposes the same public methods as LeaderBoardSteam, but none of them does any work. The
    /// bool methods return true and no callback is invoked. The manager below holds a
    /// LeaderBoardSteam, not this type.
    /// </summary>
    public class LeaderBoardSwitch
    {
        public LeaderBoardSwitch() {}

        #region CORE STUFF Main methods
        public void Initialize()
        {

        }

        public bool UpdateLBScore(string leaderBoardName, System.Action callback, int points)
        {
            return true;
        }

        public bool GetLB(string leaderboardName, System.Action callback)
        {
            return true;
        }

        public bool GetLBPlayerEntry(System.Action<LBData> callback)
        {
            return true;
        }

        public bool GetLBEntries(int min, int max, System.Action<List<LBData>> callback)
        {
            return true;
        }

        public void OnUpdate()
        {

        }
        #endregion
    }
    
    /// <summary>
    /// Component singleton that turns level numbers into board names and chains find requests into
    /// uploads and downloads on its LeaderBoardSteam. InitLB must run before any request, because
    /// that field stays null until then.
    /// </summary>
    public class LeaderboardManager : SingletonAsComponent<LeaderboardManager>, IUpdatableObject
    {
        /// <summary>
        /// The numeric values play no part in naming; GetLBName maps each member by its identity to
        /// a level code.
        /// </summary>
        public enum LB_TYPES
        {
            LB_11 = 0,
            LB_12 = 1,
            LB_13 = 2,
            LB_14 = 4,
            LB_21 = 8,
            LB_22 = 22,
            LB_23 = 50,
            LB_24 = 100,
            LB_31 = 296,
            LB_32 = 598,
            LB_33 = 1298,
            LB_34 = 4132,
            LB_35 = 8264,
            LB_BW = 16534
        }

        private System.Action<List<LBData>> onLBPageDownloaded;
        private System.Action<LBData> onLBPlayerEntryDownloaded;
        private LeaderBoardSteam leaderBoard;
        private LBData playerLB;
        /// <summary>
        /// Returned unchanged as the name for LB_BW. Every other board is LB_PREFIX followed by a
        /// hexadecimal level code.
        /// </summary>
        private string LB_BW_PREFIX = "MW12";
        private string LB_PREFIX = "DDL";

        public LeaderboardManager() { }

        /// <summary>
        /// Casts the shared SingletonAsComponent lookup, which finds or creates the component on
        /// first use; setting it replaces the cached instance.
        /// </summary>
        public static LeaderboardManager Instance
        {
            get
            {
                return (LeaderboardManager)SingletonInstance;
            }

            set
            {
                SingletonInstance = value;
            }
        }

        /// <summary>
        /// Registers the manager for per-frame updates so Steam callbacks get pumped, then creates
        /// and initializes the Steam wrapper.
        /// </summary>
        public void InitLB()
        {
            GameLogic.GameLogic.Instance.RegisterUpdatableObject(this);
            leaderBoard = new LeaderBoardSteam();
            leaderBoard.Initialize();
        }
        
        /// <summary>
        /// Levels 1 to 13 map in order onto LB_11 through LB_35, and level 20 maps onto LB_BW. Any
        /// other number falls back to LB_11. For example, level 6 gives LB_22.
        /// </summary>
        public LeaderboardManager.LB_TYPES GetLbTypeForLevel(int levelNum)
        {   
            LeaderboardManager.LB_TYPES lbName = LeaderboardManager.LB_TYPES.LB_11;

            switch (levelNum)
            {
                case 1:
                    lbName = LeaderboardManager.LB_TYPES.LB_11;
                    break;
                case 2:
                    lbName = LeaderboardManager.LB_TYPES.LB_12;
                    break;
                case 3:
                    lbName = LeaderboardManager.LB_TYPES.LB_13;
                    break;
                case 4:
                    lbName = LeaderboardManager.LB_TYPES.LB_14;
                    break;
                case 5:
                    lbName = LeaderboardManager.LB_TYPES.LB_21;
                    break;
                case 6:
                    lbName = LeaderboardManager.LB_TYPES.LB_22;
                    break;
                case 7:
                    lbName = LeaderboardManager.LB_TYPES.LB_23;
                    break;
                case 8:
                    lbName = LeaderboardManager.LB_TYPES.LB_24;
                    break;
                case 9:
                    lbName = LeaderboardManager.LB_TYPES.LB_31;
                    break;
                case 10:
                    lbName = LeaderboardManager.LB_TYPES.LB_32;
                    break;
                case 11:
                    lbName = LeaderboardManager.LB_TYPES.LB_33;
                    break;
                case 12:
                    lbName = LeaderboardManager.LB_TYPES.LB_34;
                    break;
                case 13:
                    lbName = LeaderboardManager.LB_TYPES.LB_35;
                    break;
                case 20:
                    lbName = LeaderboardManager.LB_TYPES.LB_BW;
                    break;
            }

            return lbName;
        }

        /// <summary>
        /// Maps each type to a two-digit code and formats it in uppercase hex after LB_PREFIX.
        /// Example: LB_14 gives 14, hex E, so the name is DDLE. LB_32 gives 32, hex 20, so the name
        /// is DDL20. LB_BW skips the prefix and returns LB_BW_PREFIX.
        /// </summary>
        string GetLBName(LeaderboardManager.LB_TYPES leaderboardType)
        {
            string lbName = string.Empty;

            // Code kept for a value that matches no case; formatted, it would become hex 64.
            int levelType = 100;

            switch (leaderboardType)
            {
                case LeaderboardManager.LB_TYPES.LB_11:
                    levelType = 11;
                    break;
                case LeaderboardManager.LB_TYPES.LB_12:
                    levelType = 12;
                    break;
                case LeaderboardManager.LB_TYPES.LB_13:
                    levelType = 13;
                    break;
                 case LeaderboardManager.LB_TYPES.LB_14:
                    levelType = 14;
                    break;
                 case LeaderboardManager.LB_TYPES.LB_21:
                    levelType = 21;
                    break;
                case LeaderboardManager.LB_TYPES.LB_22:
                    levelType = 22;
                    break;
                 case LeaderboardManager.LB_TYPES.LB_23:
                    levelType = 23;
                    break;
                 case LeaderboardManager.LB_TYPES.LB_24:
                    levelType = 24;
                    break;
                 case LeaderboardManager.LB_TYPES.LB_31:
                    levelType = 31;
                    break;
                case LeaderboardManager.LB_TYPES.LB_32:
                    levelType = 32;
                    break;
                 case LeaderboardManager.LB_TYPES.LB_33:
                    levelType = 33;
                    break;
                 case LeaderboardManager.LB_TYPES.LB_34:
                    levelType = 34;
                    break;
                 case LeaderboardManager.LB_TYPES.LB_35:
                    levelType = 35;
                    break;
                case LeaderboardManager.LB_TYPES.LB_BW:
                    levelType = 100;
                    break;
            }

            if (leaderboardType.Equals(LeaderboardManager.LB_TYPES.LB_BW))
                lbName = LB_BW_PREFIX;
            else
                lbName = LB_PREFIX + levelType.ToString("X");

            return lbName;
        }

        /// <summary>
        /// The bool from UpdateLBScore is dropped, so when Steam is not initialized the callback
        /// simply never fires.
        /// </summary>
        public void OnUpdateLB(LeaderboardManager.LB_TYPES leaderboardType, int score, System.Action callback)
        {
            leaderBoard.UpdateLBScore(GetLBName(leaderboardType), callback, score);
        }

        /// <summary>
        /// The callback is stored here because OnLBFound, run later from the Steam find handler,
        /// passes it on to the download.
        /// </summary>
        public void RequestLB(LeaderboardManager.LB_TYPES leaderboardType, int page, System.Action<List<LBData>> callback)
        {
            onLBPageDownloaded = callback;
            leaderBoard.GetLB(GetLBName(leaderboardType), OnLBFound);
        }

        /// <summary>
        /// Continuation of RequestLB that requests the first thousand global ranks from the board
        /// just looked up.
        /// </summary>
        void OnLBFound()
        {
            leaderBoard.GetLBEntries(1, 1000, onLBPageDownloaded);
        }

        /// <summary>
        /// Same chain as RequestLB, but it ends with the local user's single entry instead of a
        /// page.
        /// </summary>
        public void RequestPlayerLBEntry(LeaderboardManager.LB_TYPES leaderboardType, System.Action<LBData> callback)
        {
            onLBPlayerEntryDownloaded = callback;
            leaderBoard.GetLB(GetLBName(leaderboardType), OnPlayerLBEntryFound);
        }

        void OnPlayerLBEntryFound()
        {
            leaderBoard.GetLBPlayerEntry(onLBPlayerEntryDownloaded);
        }

        // UPDATABLE INTERFACE
        public void OnUpdate( float dt )
        {
            // Drives every pending leaderboard request; without these calls no find, upload or
            // download handler ever runs.
            leaderBoard.OnUpdate();
        }
    }
}
