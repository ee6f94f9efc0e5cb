/*
 * Runs quest tracking for the current level as a singleton component. AddQuestWatchers picks the
 * quest set for the selected difficulty, loads the level's quest info, fills both quest HUDs,
 * creates watchers for incomplete quests in slots 1 and 2, then subscribes to the level-complete
 * event. Gameplay hooks for crafting, enemy damage and castle damage find the matching watcher,
 * re-run its check and show InProgress or Failed on both HUDs. The ValidateQuest overloads run a
 * final check and save the quest through DataManager when it passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    private static QuestManager _instance;

    public LevelQuests EasyQuests;
    public LevelQuests NormalQuests;
    public LevelQuests HardQuests;
    /// <summary>
    /// Indexed by watcher slot (1 or 2) in every HUD update, so AddQuestWatchers must fill it
    /// before any gameplay hook runs.
    /// </summary>
    private QuestInfo[] _questsInfo;
    
    private readonly QuestLoader _questLoader = new QuestLoader();
    private readonly QuestStatsFinder _questFinder = new QuestStatsFinder();
    
    
    /// <summary>
    /// Creates a GameObject with a new QuestManager when none is registered; its Awake runs inside
    /// AddComponent and registers that same component.
    /// </summary>
    public static QuestManager Instance
    {
        get
        {
            if (_instance != null) return _instance;
            
            var go = new GameObject("Quest Manager");
            _instance = go.AddComponent<QuestManager>();
            return _instance;
        }
        set => _instance = value;
    }

    public LevelQuests QuestsContainer { get; private set; }
    
    [field: SerializeField]
	public QuestWatcher Quest2Watcher { get; private set; }
	
    [field: SerializeField]
    public QuestWatcher Quest3Watcher { get; private set; }
    
    public UnityEngine.Events.UnityAction OnCompleteValidationQ1 { get; set; }
    public UnityEngine.Events.UnityAction OnCompleteValidationQ2 { get; set; }

    /// <summary>
    /// Queried from DataManager on every access, and needs QuestsContainer set because its
    /// LevelIndex selects the entries.
    /// </summary>
    private QuestInfo[] GetLevelQuestsInfo => DataManager.Instance.GetLevelQuestsInfo(QuestsContainer.LevelIndex); 
    private Difficulty Diff => GameManager.Instance.SelectedDifficulty;
    private ArcId Arc => GameManager.Instance.SelectedArc;
    private int Level => GameManager.Instance.SelectedLevelIndex;
    
    private void Awake()
    {
        // A second instance destroys its whole GameObject and leaves the registered one in place.
        if (_instance != null && _instance != this) 
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

    private void Start()
    {
    }

    private void OnDisable()
    {
        GameManager.Instance.OnLevelCompleteEvent -= OnLevelCompleteValidateQuests;
    }
    
    /// <summary>
    /// Easy and Hard map to their own sets, and any other difficulty uses NormalQuests.
    /// </summary>
    private LevelQuests GetContainer(Difficulty difficulty) => difficulty switch
    {
        Difficulty.Easy => EasyQuests,
        Difficulty.Hard => HardQuests,
        _=> NormalQuests
    };
    
    

	public void AddQuestWatchers()
	{
        QuestsContainer = GetContainer(Diff);
		// Without a quest set for this difficulty nothing is loaded, no watchers are made and the
		// level-complete handler is never subscribed.
		if (QuestsContainer == null) return;
		_questsInfo = GetLevelQuestsInfo;
		SetQuestHUD(_questsInfo);
		SetQuestPauseHUD(_questsInfo);
		
		var quest2 = QuestsContainer.Quest2 != null ? (Quest)QuestsContainer.Quest2 : null;
		var quest3 = QuestsContainer.Quest3 != null ? (Quest)QuestsContainer.Quest3 : null;

        var savedQuest2 = DataHelper.GetLevelQuest(Diff, Arc, Level, DataManager.Instance.Data, 1);
        var savedQuest3 = DataHelper.GetLevelQuest(Diff, Arc, Level, DataManager.Instance.Data, 2);
        
		// A watcher is created only for a quest present in both the asset and the save data and
		// not yet complete; otherwise the property keeps whatever watcher it held before.
		if (savedQuest2 != null && quest2 != null && !savedQuest2.isComplete) Quest2Watcher = _questLoader.AddWatcher(1, quest2.Type, quest2);
		if (savedQuest3 != null && quest3 != null && !savedQuest3.isComplete) Quest3Watcher = _questLoader.AddWatcher(2, quest3.Type, quest3);
		
		GameManager.Instance.OnLevelCompleteEvent += OnLevelCompleteValidateQuests;
	}

    /// <summary>
    /// Runs once per subscription: it fires the two completion callbacks, reloads quest info so
    /// saved completions appear, refreshes the in-game HUD and, when a quest set exists, the
    /// victory HUD, then unsubscribes itself.
    /// </summary>
    public void OnLevelCompleteValidateQuests()
    {
        OnCompleteValidationQ1?.Invoke();
        OnCompleteValidationQ2?.Invoke();
        
        _questsInfo = GetLevelQuestsInfo;
		SetQuestHUD(_questsInfo);
		if (QuestsContainer != null) HUDManager.Instance.SetVictoryQuestsHUD(_questsInfo);
        GameManager.Instance.OnLevelCompleteEvent -= OnLevelCompleteValidateQuests;
    }
    
    private void SetQuestHUD(QuestInfo[] quests)
    {
	    if (QuestHUD.Instance == null) QuestHUD.Instance = FindObjectOfType<QuestHUD>();
		QuestHUD.Instance.SetQuestsDescription(quests);
    }

    private void SetQuestPauseHUD(QuestInfo[] quests)
    {
	    if (QuestPauseHUD.Instance == null)
	    {
		    // FindObjectsOfTypeAll also returns inactive objects, so a hidden pause panel is still
		    // found; when there is none, the update is skipped.
		    var questHUDs = Resources.FindObjectsOfTypeAll<QuestPauseHUD>();
		    if (!questHUDs.Any()) return;
		    QuestPauseHUD.Instance = questHUDs[0];
	    }

	    QuestPauseHUD.Instance.SetQuestsDescription(quests);
    }

    /// <summary>
    /// Adds each craft to the watcher's running totals, creating an entry with count 1 the first
    /// time a type is crafted, then re-checks the totals against the maxima. Example: with a
    /// maximum of 2 for a type, the third craft makes the total 3 and the HUDs show Failed.
    /// </summary>
    public void OnResourceCrafted(QuestResourceType type)
    {
		var resourceWatcher = (ResourceWatcher)GetWatcher<ResourceWatcher>(QuestType.Resource, out var index);
		if (resourceWatcher == null) return;
		if (resourceWatcher.QuestBeingWatched.IsComplete) return;
	    var resource = resourceWatcher.CurrentResources.FirstOrDefault(r => r.ResourceType == type);
	    if (resource != null)
	    {
		    resource.NumberOfResources++;
	    }
	    else
	    {
		    resource = new ResourcesEntry { NumberOfResources = 1, ResourceType = type };
		    resourceWatcher.CurrentResources.Add(resource);
	    }

	    QuestHUD.Instance.UpdateStatus(index, _questsInfo[index], resourceWatcher.Verify(resourceWatcher.CurrentResources) ? QuestState.InProgress : QuestState.Failed, resource);
	    QuestPauseHUD.Instance.UpdateStatus(index, _questsInfo[index], resourceWatcher.Verify(resourceWatcher.CurrentResources) ? QuestState.InProgress : QuestState.Failed, resource);
    }
    
    public void OnEnemySpellOrDamagedCastle(EnemyDamageType damageType)
    {
	    // Only a completion watcher whose forbidden damage flags overlap this damage type is
	    // checked.
	    var completionWatcher = GetWatcher(damageType, out var index);
	    if (completionWatcher == null) return;
	    if (completionWatcher.QuestBeingWatched.IsComplete) return;
	    
	    // The check uses the damage types returned by the stats finder rather than only the
	    // incoming one.
	    var types = _questFinder.GetCompletionDamages();
	    QuestHUD.Instance.UpdateStatus(index, _questsInfo[index], completionWatcher.Verify(types) ? QuestState.InProgress : QuestState.Failed);
		QuestPauseHUD.Instance.UpdateStatus(index, _questsInfo[index], completionWatcher.Verify(types) ? QuestState.InProgress : QuestState.Failed);
    }
    
    public void OnCastleDamaged()
    {
		var completionWatcher = (CompletionWatcher)GetWatcher<CompletionWatcher>(QuestType.CompletionCastleHealth, out var index);
	    if (completionWatcher == null) return;
	    if (completionWatcher.QuestBeingWatched.IsComplete) return;
	    
	    var castleHpPercentage = _questFinder.GetCastleHpPercentage();
	    QuestHUD.Instance.UpdateStatus(index, _questsInfo[index], completionWatcher.Verify(castleHpPercentage) ? QuestState.InProgress : QuestState.Failed);
		QuestPauseHUD.Instance.UpdateStatus(index, _questsInfo[index], completionWatcher.Verify(castleHpPercentage) ? QuestState.InProgress : QuestState.Failed);
        Debug.Log("Quest Manager: Castle damaged: " + castleHpPercentage);
    }
	
    /// <summary>
    /// Checks slot 1 before slot 2, so slot 1 wins when both share the type. The result is cast
    /// with as, so a matching slot of another watcher class yields null while index is still set;
    /// with no match, index is -1.
    /// </summary>
    public QuestWatcher GetWatcher<T>(QuestType type, out int index) where T : QuestWatcher
    {
	    QuestWatcher questWatcher;
	    if (Quest2Watcher != null)
	    {
		    questWatcher = Quest2Watcher.QuestType == type ? Quest2Watcher : null;
		    if (questWatcher != null)
		    {
			    index = 1;
				return questWatcher as T;
		    }
	    }
	    if (Quest3Watcher != null)
	    {
		    questWatcher = Quest3Watcher.QuestType == type ? Quest3Watcher : null;
		    if (questWatcher != null)
		    {
			    index = 2;
				return questWatcher as T;
		    }
	    }
		
	    index = -1;
	    return null;
    }

    /// <summary>
    /// Returns the first completion watcher whose damage flags share any bit with damageTypes, so a
    /// watcher on A|B matches input B; the index is 1 or 2, or -1 with null.
    /// </summary>
    public CompletionWatcher GetWatcher(EnemyDamageType damageTypes, out int index)
    {
	    if (Quest2Watcher != null && Quest2Watcher is CompletionWatcher)
	    {
			    var completionWatcher = (CompletionWatcher)Quest2Watcher;
				if((completionWatcher.QuestDamageTypes & damageTypes) != 0)
				{
					index = 1;
					return completionWatcher;
				}
	    }
	    
	    if (Quest3Watcher != null && Quest3Watcher is CompletionWatcher)
	    {
			    var completionWatcher = (CompletionWatcher)Quest3Watcher;
                if((completionWatcher.QuestDamageTypes & damageTypes) != 0)
			    {
				    index = 2;
				    return completionWatcher;
			    }
	    }

	    index = -1;
	    return null;
    }

    /// <summary>
    /// Saves under the watcher's own QuestIndex when no crafted type exceeds its maximum, and no
    /// HUD is updated here.
    /// </summary>
    public void ValidateQuest(QuestWatcher watcher, List<ResourcesEntry> craftedResources)
    {
	    if (watcher == null) return;
	    Debug.Log($"Validating resources quest: ");
	    
	    var resourceWatcher = (ResourceWatcher)watcher;
	    
	    if(resourceWatcher.Verify(craftedResources)) DataManager.Instance.SaveQuest(resourceWatcher.QuestIndex);
    }
    
    /// <summary>
    /// questIndex picks the HUD entry while the save uses the watcher's own index, so both should
    /// refer to the same slot.
    /// </summary>
    public void ValidateQuest(QuestWatcher watcher, int questIndex, FlexBountyEnemies enemyTypes)
    {
	    if (watcher == null) return;
	    var bountyWatcher = (BountyWatcher)watcher;
	    if (bountyWatcher.Verify(enemyTypes))
	    {
		    QuestHUD.Instance.UpdateStatus(questIndex, _questsInfo[questIndex], QuestState.Complete);
		    QuestPauseHUD.Instance.UpdateStatus(questIndex, _questsInfo[questIndex], QuestState.Complete);
		    DataManager.Instance.SaveQuest(bountyWatcher.QuestIndex);
	    }
    }
    
    public void ValidateQuest(QuestWatcher watcher, int questIndex, List<QuestEnemies> enemies)
    {
	    if (watcher == null) return;
	    
	    var bountyWatcher = (BountyWatcher)watcher;
	    if (bountyWatcher.Verify(enemies))
	    {
		    // Marking the info entry complete lets the victory HUD built from _questsInfo show it
		    // at once.
		    _questsInfo[questIndex].IsComplete = true;
		    QuestHUD.Instance.UpdateStatus(questIndex, _questsInfo[questIndex], QuestState.Complete);
		    QuestPauseHUD.Instance.UpdateStatus(questIndex, _questsInfo[questIndex], QuestState.Complete);
		    HUDManager.Instance.SetVictoryQuestsHUD(_questsInfo);
		    DataManager.Instance.SaveQuest(bountyWatcher.QuestIndex);
	    }
    }

    public void ValidateGenericBountyQuest(QuestWatcher watcher, int questIndex, int differentEnemies)
    {
	    if (watcher == null) return;
	    
	    var bountyWatcher = (BountyWatcher)watcher;
	    if (bountyWatcher.VerifyGenericBounty(differentEnemies))
	    {
		    QuestHUD.Instance.UpdateStatus(questIndex, _questsInfo[questIndex], QuestState.Complete);
		    QuestPauseHUD.Instance.UpdateStatus(questIndex, _questsInfo[questIndex], QuestState.Complete);
		    DataManager.Instance.SaveQuest(bountyWatcher.QuestIndex);
	    }
    }
    
    public void ValidateQuest(QuestWatcher watcher, int castleHpPercetage)
    {
	    if (watcher == null) return;
	    Debug.Log($"Validating completion quest. Castle HP: " + castleHpPercetage);
	    var completionWatcher = (CompletionWatcher)watcher;
	    if (completionWatcher.Verify(castleHpPercetage)) DataManager.Instance.SaveQuest(completionWatcher.QuestIndex);
    }
    
    /// <summary>
    /// Saves the quest only if none of the reported damage types overlap the forbidden ones.
    /// </summary>
    public void ValidateQuest(QuestWatcher watcher, EnemyDamageType damageTypes)
    {
	    if (watcher == null) return;
	    Debug.Log($"Validating completion quest. Enemies which caused dmg or casts: " + damageTypes);
	    var completionWatcher = (CompletionWatcher)watcher;
	    if (completionWatcher.Verify(damageTypes)) DataManager.Instance.SaveQuest(completionWatcher.QuestIndex);
    }
    
}
