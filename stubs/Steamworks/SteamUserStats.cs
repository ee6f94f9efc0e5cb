// Stand-in for Steamworks.NET (SteamUserStats): stats and achievements kept in memory for the run; their callbacks are delivered on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> _stats = new Dictionary<string, int>();
        private static readonly HashSet<string> _achieved = new HashSet<string>();
        /// <summary>Achievements set since the last StoreStats, in order.</summary>
        private static readonly List<string> _unstored = new List<string>();
        private static readonly Queue<Action> _pending = new Queue<Action>();

        static SteamUserStats()
        {
            EngineLoop.EarlyUpdate += DeliverCallbacks;
        }

        private static ulong GameId => (ulong)new CGameID(SteamUtils.GetAppID());

        #region Stats
        /// <summary>Always succeeds; UserStatsReceived_t arrives on the next frame.</summary>
        public static bool RequestCurrentStats()
        {
            Enqueue(new UserStatsReceived_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>A stat never set reads 0.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            _stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            _stats[pchName] = nData;
            return true;
        }

        /// <summary>Queues UserStatsStored_t, then UserAchievementStored_t for each achievement set since the last store.</summary>
        public static bool StoreStats()
        {
            Enqueue(new UserStatsStored_t { m_nGameID = GameId, m_eResult = EResult.k_EResultOK });
            foreach (var name in _unstored)
            {
                Enqueue(new UserAchievementStored_t { m_nGameID = GameId, m_rgchAchievementName = name });
            }
            _unstored.Clear();
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            _stats.Clear();
            if (bAchievementsToo)
            {
                _achieved.Clear();
                _unstored.Clear();
            }
            return true;
        }
        #endregion

        #region Achievements
        /// <summary>Any name is known; one never set reads false.</summary>
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = _achieved.Contains(pchName);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (_achieved.Add(pchName))
            {
                _unstored.Add(pchName);
            }
            return true;
        }

        /// <summary>"name" gives the API name itself; other keys (e.g. "desc") give "".</summary>
        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            return pchKey == "name" ? pchName : "";
        }
        #endregion

        #region Callback delivery
        private static void Enqueue<T>(T param)
        {
            _pending.Enqueue(() => Callback<T>.Dispatch(param));
        }

        /// <summary>Runs at the start of each frame: delivers what was queued before it; callbacks queued by handlers wait a frame.</summary>
        private static void DeliverCallbacks()
        {
            for (int count = _pending.Count; count > 0; count--)
            {
                _pending.Dequeue()();
            }
        }
        #endregion
    }
}
