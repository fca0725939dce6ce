/*
 * Keeps the player's saved progress: XP and the level derived from it, session and play-time
 * counters, run and catch statistics, and rating state. The save model loads through FillFromPO,
 * or through FillWithDefaults for a new account, and both call StartupChecks to start a new
 * session. GetPO writes the state back. A device-only session count lives in PlayerPrefs, separate
 * from the saved session count. Signals from the application service add play time on pause and
 * send retention tracking once the game has loaded. XP changes fire update and level-up signals
 * and submit scores to the leaderboard.
 */
using System;
using System.Collections.Generic;
using Briletec.Definition;
using Briletec.Persistence;
using UnityEngine;
using Zenject;

namespace Briletec
{

public class PlayerService : PersistentModel<PlayerServicePO>, IInitializable
{
    /// <summary>
    /// PlayerPrefs key for the session count on this device. This count is not part of the save
    /// model.
    /// </summary>
    private const string PlayerPrefsDeviceSessions = "PP_DeviceSessions";

    [Inject] private LevelUpSignal levelUpSignal;
    [Inject] private PlayerUpdatedSignal playerUpdatedSignal;
    [Inject] private LeaderboardService leaderboardService;
    [Inject] private ApplicationPauseStatusChangedSignal applicationPauseStatusChangedSignal;
    [Inject] private ApplicationGameLoadedSignal applicationGameLoadedSignal;
    [Inject] private ApplicationService applicationService;
    [Inject] private TrackingService trackingService;
    [Inject] private SpotService spotService;

    private List<PlayerLevelDefinition> playerLevelDefinitions; 

	/// <summary>
	/// Index of the last level. The list index is the level number, starting at 0.
	/// </summary>
	private int maxLevel;  

    public int Xp { get; private set; }
    public DateTime AccountCreationTime { get; private set; }
    public DateTime LastSessionStartTime { get; private set; }
    public DateTime ThisSessionStartTime { get; private set; }
    public int DeviceSessionCount { get; private set; }
    public int TotalSessionCount { get; private set; }
    
    private int catchSuccessCount;
    private int catchFailCount;

    private int totalPlayTime;
    /// <summary>
    /// Saved play time plus the seconds of the current session, which are added to the saved total
    /// only on pause.
    /// </summary>
    public int TotalPlayTime => totalPlayTime + applicationService.GetCurrentSessionTime();

    public int TotalRuns { get; private set; }
    public int RateMeShownCount { get; private set; }
    public bool HasRated { get; private set; }
    public bool RateMeShownThisSession { get; private set; }
    
    /// <summary>
    /// Has to run before any XP or level property is read, because they all index
    /// playerLevelDefinitions.
    /// </summary>
    public void InitDefinitions(PlayerLevelDefinitionList playerLevelDefinitionList)
    {
        this.playerLevelDefinitions = playerLevelDefinitionList.PlayerLevelDefinition;
        this.maxLevel = this.playerLevelDefinitions.Count - 1;
    }
    
    public void Initialize()
    {
        this.applicationPauseStatusChangedSignal.Listen(OnApplicationPauseStatusChanged);
        this.applicationGameLoadedSignal.Listen(OnApplicationGameLoaded);

        // Initialize has to read the stored count before StartupChecks increments it. If the order
        // were reversed, the increment would start from 0 and overwrite the stored count with 1.
        this.DeviceSessionCount = PlayerPrefs.GetInt(PlayerPrefsDeviceSessions, 0);
    }

    private void OnApplicationPauseStatusChanged(ApplicationPauseStatusChangedSignal.Parameter parameter)
    {
        if (parameter.IsPause)
        {
            this.totalPlayTime += parameter.SessionTimeInSeconds;
            this.PersistModel();
        }
    }

    /// <summary>
    /// Whole days since account creation, cut off by the int cast, for the previous and the current
    /// session start. For example, a previous start 1.5 days after creation and a current start 2.2
    /// days after give 1 and 2. They differ, so retention day "2" is tracked. Day 0 reports only
    /// the first and second device sessions.
    /// </summary>
    private void OnApplicationGameLoaded()
    {
        int daysSinceCreation_lastLogin = (int)(LastSessionStartTime - AccountCreationTime).TotalDays;
        int daysSinceCreation_now = (int)(ThisSessionStartTime - AccountCreationTime).TotalDays;

        if (daysSinceCreation_now == 0)
        {
            if (this.DeviceSessionCount == 1)
            {
                trackingService.TrackRetainedUser("FirstStart", this.GetCatchSuccessRate(), spotService.GetCurrentSpot().Definition.Id, this.TotalRuns);
            }
            else if (this.DeviceSessionCount == 2)
            {
                trackingService.TrackRetainedUser("0", this.GetCatchSuccessRate(), spotService.GetCurrentSpot().Definition.Id, this.TotalRuns);
            }
        }
        
        if (daysSinceCreation_lastLogin != daysSinceCreation_now)
        {
            if (1 <= daysSinceCreation_now && daysSinceCreation_now <= 3)
            {
                trackingService.TrackRetainedUser(daysSinceCreation_now.ToString(), this.GetCatchSuccessRate(), spotService.GetCurrentSpot().Definition.Id, this.TotalRuns);
            }   
        }
    }
    
    public PlayerLevelDefinition GetPlayerLevelDefinition(int level)
    {
        return this.playerLevelDefinitions[level];
    }

    public int XpForThisLevel => this.GetPlayerLevelDefinition(this.PlayerLevel).XpForLevel;

    /// <summary>
    /// At the last level there is no higher level, so the last level's own threshold is returned.
    /// </summary>
    public int XpForNextLevel
    {
        get
        {
            // The next level is read at index + 1.
            int currentLevel = this.PlayerLevel;
            if (currentLevel == maxLevel)
            {
                return this.playerLevelDefinitions[maxLevel].XpForLevel;
            }
            return this.playerLevelDefinitions[currentLevel + 1].XpForLevel;
        }
    }

    /// <summary>
    /// XP gained since reaching the current level's threshold. For example, with Xp 150 and a
    /// threshold of 100, this gives 50.
    /// </summary>
    public int XpProgressInThisLevel => this.Xp - this.XpForThisLevel;

    public int PlayerLevel => this.GetLevelForXp(this.Xp);


    /// <summary>
    /// Returns the index before the first level whose threshold is above the value. Thresholds are
    /// assumed to rise. For example, with [0, 100, 250], 150 gives 1. 300 passes every threshold,
    /// so maxLevel (2) is returned.
    /// </summary>
    public int GetLevelForXp(int value)
    {
        for (int levelIndex = 0; levelIndex < this.playerLevelDefinitions.Count; levelIndex++)
        {
            var playerLevelDefinition = this.playerLevelDefinitions[levelIndex];
            if (playerLevelDefinition.XpForLevel > value)
            {
                return levelIndex - 1;
            }
        }
        return this.maxLevel;
    }

    /// <summary>
    /// Sets XP directly. Unlike AddXp, it fires no level-up signal and submits no leaderboard
    /// score.
    /// </summary>
    public void SetXp(int xpToSet)
    {
        this.Xp = xpToSet;
        this.playerUpdatedSignal.Fire();
        this.PersistModel();
    }
    
    /// <summary>
    /// Negative amounts are clamped to 0. The level is compared before and after the change, so
    /// gaining several levels at once fires levelUpSignal a single time. The XP leaderboard gets a
    /// score on every call.
    /// </summary>
    public void AddXp(int xpToAdd)
    {
        int previousLevel = this.PlayerLevel;
        this.Xp += Math.Max(0, xpToAdd);
        this.playerUpdatedSignal.Fire();
        this.PersistModel();
        if (this.PlayerLevel > previousLevel)
        {
            levelUpSignal.Fire();
        }

        this.leaderboardService.SubmitLeaderboardScore(LeaderboardId.GlobalRanking, this.Xp);
    }

    public bool IsTutorialPlayer()
    {
        // Levels 0 and 1 count as tutorial levels.
        return PlayerLevel < 2;
    }
    
    public bool IsAtLeastLevel(int level)
    {
        return PlayerLevel >= level;
    }

    public TimeSpan GetAccountAge()
    {
        return DateTime.Now.Subtract(this.AccountCreationTime);
    }
    
    public void RateMeShown()
    {
        RateMeShownThisSession = true;
        RateMeShownCount += 1;
        PersistModel();
    }
    
    public void UserHasRated()
    {
        HasRated = true;
        PersistModel();
    }
    
    /// <summary>
    /// Runs are counted only from level 2 onward.
    /// </summary>
    public void CountRunStart()
    {
        if (!IsTutorialPlayer())
        {
            TotalRuns += 1;
            PersistModel();
        }
    }

    public void CountCatchResult(bool success)
    {
        if (success)
        {
            this.catchSuccessCount += 1;
        }
        else
        {
            this.catchFailCount += 1;
        }

        // The success-rate leaderboard gets a score only after more than 15 catches, starting with
        // the 16th.
        if (GetTotalCatchCount() > 15)
        {
            this.leaderboardService.SubmitLeaderboardScore(LeaderboardId.SuccessRate, this.GetCatchSuccessRate());
        }
        
        PersistModel();
    }

    private int GetTotalCatchCount()
    {
        return catchSuccessCount + catchFailCount;
    }
    
    /// <summary>
    /// Success rate in thousandths, rounded. No catches gives 1000. For example, 7 successes out of
    /// 9 gives 777.8, which rounds to 778.
    /// </summary>
    public int GetCatchSuccessRate()
    {
        var totalCount = GetTotalCatchCount();
        float successRate = totalCount == 0 ? 1 : (float) catchSuccessCount / (float) totalCount;
        return Mathf.RoundToInt(successRate * 1000); 
    }
    
    /// <summary>
    /// A default creation time means nothing was loaded, so the account is new and the creation
    /// time and previous session start are both set to now. The save is written before the device
    /// counter is stored in PlayerPrefs.
    /// </summary>
    private void StartupChecks()
    {
        if (AccountCreationTime == default(DateTime))
        {
            AccountCreationTime = DateTime.Now;
            LastSessionStartTime = DateTime.Now;
        }
        ThisSessionStartTime = DateTime.Now;
        TotalSessionCount += 1;
        
        PersistModel();

        DeviceSessionCount += 1;
        PlayerPrefs.SetInt(PlayerPrefsDeviceSessions, DeviceSessionCount); 
    }

    public override void FillFromPO(PlayerServicePO po)
    {
        this.Xp = po.Xp;
        this.AccountCreationTime = DateTime.FromBinary(po.Created);
        // LastLogin holds the session start that GetPO saved, so after loading this is the
        // previous session's start, not the current one.
        this.LastSessionStartTime = DateTime.FromBinary(po.LastLogin); 
        this.TotalSessionCount = po.Sessions;
        this.totalPlayTime = po.PlayTime; 
        this.TotalRuns = po.Runs;
        this.RateMeShownCount = po.RateCount;
        this.HasRated = po.Rated;
        this.catchSuccessCount = po.CatchSucces;
        this.catchFailCount = po.CatchFail;
        
        StartupChecks();
    }

    public override void FillWithDefaults()
    {
        StartupChecks();
    }

    /// <summary>
    /// LastLogin is written from ThisSessionStartTime. Version, Os, Device and CatchRate are
    /// written to the save but FillFromPO does not read them back.
    /// </summary>
    public override PlayerServicePO GetPO()
    {
        var po = new PlayerServicePO
        {
            Xp = Xp,
            Created = AccountCreationTime.ToBinary(),
            LastLogin = ThisSessionStartTime.ToBinary(),
            Sessions = TotalSessionCount,
            PlayTime = totalPlayTime,
            Runs = TotalRuns,
            Version = Application.version,
            Os = SystemInfo.operatingSystem,
            Device = SystemInfo.deviceModel,
            RateCount = RateMeShownCount,
            Rated = HasRated,
            CatchSucces = catchSuccessCount,
            CatchFail = catchFailCount,
            CatchRate = GetCatchSuccessRate()
        };
        return po;
    }
}

} //namespace Briletec
