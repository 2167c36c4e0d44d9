// Stand-in for Steamworks.NET (leaderboards, a game service, not rebuilt): the leaderboards, kept in memory, and the
// one local user. FindLeaderboard finds a board by name or makes it; an upload with KeepBest keeps the higher score;
// downloads give the entries by rank (Global: ranks start..end) or the given users' entries. Every call answers
// through CallResult on the next SteamAPI.RunCallbacks. The user's id is fixed; the persona name is
// $STEAM_PERSONA_NAME, else "Player".
// Stand-in only: SteamUserStats.AddEntry puts another user's score on a board.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamUserStats
    {
        sealed class Entry
        {
            public CSteamID user;
            public int score;
            public int[] details;
        }

        sealed class Board
        {
            public string name;
            public SteamLeaderboard_t handle;
            public readonly List<Entry> entries = new List<Entry>();

            public List<Entry> Ranked() { return entries.OrderByDescending(e => e.score).ToList(); }
        }

        static ulong nextHandle = 1;
        static readonly List<Board> boards = new List<Board>();
        static readonly Dictionary<ulong, LeaderboardEntry_t[]> downloads = new Dictionary<ulong, LeaderboardEntry_t[]>();
        internal static readonly Dictionary<ulong, string> personaNames = new Dictionary<ulong, string>();

        internal static void Clear()
        {
            boards.Clear();
            downloads.Clear();
            personaNames.Clear();
        }

        static Board Find(string name)
        {
            var board = boards.FirstOrDefault(b => b.name == name);
            if (board != null) return board;
            board = new Board { name = name, handle = new SteamLeaderboard_t(nextHandle++) };
            boards.Add(board);
            return board;
        }

        static Board Find(SteamLeaderboard_t handle) { return boards.FirstOrDefault(b => b.handle.m_SteamLeaderboard == handle.m_SteamLeaderboard); }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            // Unlike Steam, where FindLeaderboard only reports a board that already exists, any
            // name that is not empty finds a board, so the found flag is 0 only for a null or
            // empty name.
            var board = string.IsNullOrEmpty(pchLeaderboardName) ? null : Find(pchLeaderboardName);
            return SteamAPI.Complete(new LeaderboardFindResult_t
            {
                m_hSteamLeaderboard = board != null ? board.handle : default(SteamLeaderboard_t),
                m_bLeaderboardFound = (byte)(board != null ? 1 : 0),
            });
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod,
            int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            var result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
            var board = Find(hSteamLeaderboard);
            if (board != null)
            {
                var user = SteamUser.GetSteamID();
                var entry = board.entries.FirstOrDefault(e => e.user.m_SteamID == user.m_SteamID);
                bool keepOld = entry != null && eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest && entry.score >= nScore;
                if (!keepOld)
                {
                    if (entry == null) board.entries.Add(entry = new Entry { user = user });
                    entry.score = nScore;
                    entry.details = (pScoreDetails ?? new int[0]).Take(Math.Max(0, cScoreDetailsCount)).ToArray();
                    result.m_bScoreChanged = 1;
                }
                result.m_bSuccess = 1;
            }
            return SteamAPI.Complete(result);
        }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            var board = Find(hSteamLeaderboard);
            var ranked = board == null ? new List<Entry>() : board.Ranked();
            // The request kind is ignored and the range is always read as global ranks.
            var ranks = Range(Math.Max(1, nRangeStart), nRangeEnd);
            return Downloaded(hSteamLeaderboard, ranked, ranks.Where(r => r <= ranked.Count));
        }

        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
        {
            var board = Find(hSteamLeaderboard);
            var ranked = board == null ? new List<Entry>() : board.Ranked();
            var wanted = new HashSet<ulong>((prgUsers ?? new CSteamID[0]).Take(cUsers).Select(u => u.m_SteamID));
            var ranks = ranked.Select((e, i) => wanted.Contains(e.user.m_SteamID) ? i + 1 : 0).Where(r => r > 0);
            return Downloaded(hSteamLeaderboard, ranked, ranks);
        }

        static IEnumerable<int> Range(int first, int last)
        {
            for (int r = first; r <= last; r++) yield return r;
        }

        static SteamAPICall_t Downloaded(SteamLeaderboard_t board, List<Entry> ranked, IEnumerable<int> ranks)
        {
            var picked = ranks.Select(r => new { rank = r, entry = ranked[r - 1] }).ToArray();
            var handle = new SteamLeaderboardEntries_t(nextHandle++);
            downloads[handle.m_SteamLeaderboardEntries] = picked.Select(p => new LeaderboardEntry_t
            {
                m_steamIDUser = p.entry.user,
                m_nGlobalRank = p.rank,
                m_nScore = p.entry.score,
                m_cDetails = p.entry.details.Length,
                m_hUGC = UGCHandle_t.Invalid,
            }).ToArray();
            return SteamAPI.Complete(new LeaderboardScoresDownloaded_t
            {
                m_hSteamLeaderboard = board,
                m_hSteamLeaderboardEntries = handle,
                m_cEntryCount = picked.Length,
            });
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry,
            int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default(LeaderboardEntry_t);
            LeaderboardEntry_t[] entries;
            if (!downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out entries) || index < 0 || index >= entries.Length)
                return false;
            // The details are never copied: pDetails and cDetailsMax are ignored, unlike Steam,
            // which fills pDetails with up to cDetailsMax stored details. m_cDetails still gives
            // the stored count.
            pLeaderboardEntry = entries[index];
            return true;
        }

        // Stand-in only: another user's score on a board (made if missing), with the name SteamFriends gives for them.
        public static void AddEntry(string leaderboardName, ulong steamId, string personaName, int score)
        {
            var board = Find(leaderboardName);
            board.entries.RemoveAll(e => e.user.m_SteamID == steamId);
            board.entries.Add(new Entry { user = new CSteamID(steamId), score = score, details = new int[0] });
            personaNames[steamId] = personaName;
        }
    }

    public static class SteamUser
    {
        internal const ulong LocalUserId = 76561198000000001UL;

        public static CSteamID GetSteamID() { return new CSteamID(LocalUserId); }
    }

    public static class SteamFriends
    {
        public static string GetFriendPersonaName(CSteamID steamIDFriend)
        {
            if (steamIDFriend.m_SteamID == SteamUser.LocalUserId)
            {
                string name = Environment.GetEnvironmentVariable("STEAM_PERSONA_NAME");
                return string.IsNullOrEmpty(name) ? "Player" : name;
            }
            string known;
            return SteamUserStats.personaNames.TryGetValue(steamIDFriend.m_SteamID, out known) ? known : "[unknown]";
        }
    }
}
