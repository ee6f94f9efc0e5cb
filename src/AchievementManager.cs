using UnityEngine;
using Steamworks;

/// <summary>
/// These strings work only if they match the achievement API names registered for the app on Steam.
/// </summary>
public static class AchievementKeys
{
   public static string EASY_COMPLETE = "ACH_EASY_COMPLETE";
   public static string EASY_ALL_RELICS = "ACH_EASY_ALL_RELICS";
   public static string NORMAL_COMPLETE = "ACH_NORMAL_COMPLETE";
   public static string NORMAL_ALL_RELICS = "ACH_NORMAL_ALL_RELICS";
   public static string HARD_COMPLETE = "ACH_HARD_COMPLETE";
   public static string HARD_ALL_RELICS = "ACH_HARD_ALL_RELICS";
   public static string ALL_LEVELS_COMPLETE = "ACH_ALL_LEVELS";
   public static string ALL_RELICS ="ACH_ALL_RELICS";
}

public class AchievementManager : MonoBehaviour
{
    private static AchievementManager _instance;

    private class Achievement_t
    {
        public string m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        public bool m_bAchieved;
        public int m_minValue;

        /// <summary>
        /// Creates an Achievement. You must also mirror the data provided here in https://partner.steamgames.com/apps/achievements/yourappid
        /// </summary>
        /// <param name="achievementId">The "API Name Progress Stat" used to uniquely identify the achievement.</param>
        /// <param name="name">The "Display Name" that will be shown to players in game and on the Steam Community.</param>
        /// <param name="desc">The "Description" that will be shown to players in game and on the Steam Community.</param>
        public Achievement_t(string achievementId, string name, string desc, int minValue)
        {
            m_eAchievementID = achievementId;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
            m_minValue = minValue;
        }
    }

    private CGameID m_GameID;

    /// <summary>
    /// Because the array is empty, a received-stats callback only marks stats valid and loads no
    /// achievement details.
    /// </summary>
    private Achievement_t[] m_Achievements = new Achievement_t[]
        {
        };

    // Did we get the stats from Steam?
    private bool m_bRequestedStats;
    private bool m_bStatsValid;

    // Should we store stats this frame?
    private bool m_bStoreStats;

    private float m_flGameFeetTraveled;
    private float m_ulTickCountGameStart;
    private double m_flGameDurationSeconds;

    // Current Stat details
    private int m_nTotalGamesPlayed;
    private int m_nTotalNumWins;
    private int m_nTotalNumLosses;
    private float m_flTotalFeetTraveled;
    private float m_flMaxFeetTraveled;
    private float m_flAverageSpeed;
    private int m_nTotalCraftedCannonballs;

    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    /// <summary>
    /// AddComponent runs Awake at once, and Awake already sets _instance and keeps the new object
    /// across scene loads.
    /// </summary>
    public static AchievementManager Instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }

            GameObject container = new GameObject("Achievement Manager");
            AchievementManager instance = container.AddComponent<AchievementManager>();
            _instance = instance;
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    /// <summary>
    /// If Steam is not initialized at enable time, no callbacks are registered until the next
    /// enable.
    /// </summary>
    private void OnEnable()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        m_GameID = new CGameID(SteamUtils.GetAppID());
        // The callbacks are held in fields because Steamworks.NET unregisters a Callback once it
        // is garbage-collected.
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
        m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
        m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

        m_bRequestedStats = false;
        m_bStatsValid = false;
    }

    private void Update()
    {
        if (!SteamManager.Initialized)
            return;

        if (!m_bRequestedStats)
        {
            // Is Steam Loaded? if no, can't get stats, done
            if (!SteamManager.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }

            // If yes, request our stats
            bool bSuccess = SteamUserStats.RequestCurrentStats();

            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway, just ask again later.
            m_bRequestedStats = bSuccess;
        }

        // See if Steam responded, to our request for stats
        if (!m_bStatsValid)
        {
            return;
        }
    }

    /// <summary>
    /// value is a delta added to the current stat, so a stat at 4 with value 2 becomes 6. It is
    /// uploaded at once.
    /// </summary>
    public void StoreStat(string name, int value)
    {
        int intValue = CheckStat(name);
        intValue += value;

        SteamUserStats.SetStat(name, intValue);
        SteamUserStats.StoreStats();
    }

    public bool CheckAchievement(string name)
    {
        bool achievement = false;
        SteamUserStats.GetAchievement(name, out achievement);
        return achievement;
    }

    public int CheckStat(string name)
    {
        int stat = 0;
        SteamUserStats.GetStat(name, out stat);
        return stat;
    }

    /// <summary>
    /// Sets the achievement and uploads at once; StoreStats also sends any other pending stat
    /// changes.
    /// </summary>
    public void UnlockAchievement(string achievement)
    {
        SteamUserStats.SetAchievement(achievement);
        SteamUserStats.StoreStats();
    }

    // Now some Steam Callbacks
    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }

        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("Received stats and achievements from Steam\n");

                m_bStatsValid = true;

                // load achievements
                foreach (Achievement_t ach in m_Achievements)
                {
                    // ach is a class reference, so out writes straight into the array entry.
                    bool ret =  SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
                    if (ret)
                    {
                        ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
                        ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
                    }
                    else
                    {
                        Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
                    }
                }
            }
            else
            {
                Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnUserStatsStored(UserStatsStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            if (EResult.k_EResultOK == pCallback.m_eResult)
            {
                Debug.Log("StoreStats - success");
            }
            else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
            {
                // One or more stats we set broke a constraint. They've been reverted,
                // and we should re-iterate the values now to keep in sync.
                Debug.Log("StoreStats - some failed to validate");
                // Fake up a callback here so that we re-load the values.
                UserStatsReceived_t callback = new UserStatsReceived_t();
                callback.m_eResult = EResult.k_EResultOK;
                callback.m_nGameID = (ulong)m_GameID;
                OnUserStatsReceived(callback);
            }
            else
            {
                Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
            }
        }
    }

    private void OnAchievementStored(UserAchievementStored_t pCallback)
    {
        // we may get callbacks for other games' stats arriving, ignore them
        if ((ulong)m_GameID == pCallback.m_nGameID)
        {
            // A max progress of 0 means a full unlock; any other value is a progress notification.
            if (0 == pCallback.m_nMaxProgress)
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
            }
            else
            {
                Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
            }
        }
    }

    public void ResetStats()
    {
        // Passing true clears achievements as well as stats.
        SteamUserStats.ResetAllStats(true);
    }

    private void Awake()
    {
        // A duplicate destroys its whole GameObject, and the survivor persists across scene loads.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
