/*
 * Defines the quest assets. Quest holds the shared id, type, coin reward, texts, localization key
 * and completion flag. Bounty, completion and resource subclasses add the targets that QuestLoader
 * copies into watchers. Each class offers constructors and SetProperties overloads that apply the
 * same defaults. SetProperties resets an existing asset, and each subclass stamps its own
 * BountyType and recreates its own collections. The subclasses declare their SetProperties with
 * new, so a call through a base-typed reference runs the base version and skips the subclass
 * resets.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BountyQuest : Quest
{
    [HideInInspector]
    public BountyType BountyType;
    [HideInInspector]
    public BountyCondition Condition;

    /// <summary>
    /// Unity's CreateInstance builds ScriptableObjects through the parameterless constructor, so
    /// the parameterized ones are reached only by direct construction.
    /// </summary>
    public BountyQuest() {}

    public BountyQuest(int id, QuestType type, BountyType bountyType) : base(id, type)
    {
        this.BountyType = bountyType;
    }

    public BountyQuest(int id, string name, string shortDescription, string description, QuestType type, BountyType bountyType) : base (id, name, shortDescription, description, type)
    {
        this.BountyType = bountyType;
    }
    
    /// <summary>
    /// Runs Quest.SetProperties first, which resets id, completion, type, coins and key, and then
    /// records the bounty kind.
    /// </summary>
    public void SetProperties(int id, QuestType type, BountyType bountyType)
    {
        base.SetProperties(id, type);
        this.BountyType = bountyType;
    }  
 
    public void SetProperties(int id, string questName, string shortDescription, string description, QuestType type, BountyType bountyType)
    {
        base.SetProperties(id, questName, shortDescription, description, type);
        this.BountyType = bountyType;
    }
}

[System.Serializable, CreateAssetMenu(fileName = "Flexible Bounty Quest", menuName = "TaldeVan/Quests/Create Flexible Bounty Quest", order = 2)]
public class FlexibleBounty : BountyQuest
{
    [HideInInspector]
    public FlexBountyEnemies EnemyTypes;

    public FlexibleBounty(int id, QuestType type) : base(id, type, BountyType.Flexible)
    {
    }

    public FlexibleBounty(int id, string name, string shortDescription, string description, QuestType type) : base(id, name, shortDescription, description, type, BountyType.Flexible)
    {
    }
    
    /// <summary>
    /// Hides BountyQuest's three-argument overload, so callers holding a FlexibleBounty cannot pass
    /// a different BountyType. Through a BountyQuest reference they still can.
    /// </summary>
    new public void SetProperties(int id, QuestType type)
    {
        base.SetProperties(id, type, BountyType.Flexible);
    }  
 
    new public void SetProperties(int id, string questName, string shortDescription, string description, QuestType type)
    {
        base.SetProperties(id, questName, shortDescription, description, type, BountyType.Flexible);
    }
}

[System.Serializable]
[CreateAssetMenu(fileName = "Generic Bounty Quest", menuName = "TaldeVan/Quests/Create Generic Bounty Quest File", order = 3)]
public class GenericBounty : BountyQuest
{
    [HideInInspector]
    public int TypesOfEnemies;

    /// <summary>
    /// TypesOfEnemies is zeroed in every constructor and SetProperties path, so a fresh generic
    /// bounty asks for no enemy types until a designer sets one.
    /// </summary>
    public GenericBounty(int id, QuestType type) : base(id, type, BountyType.Generic)
    {
        this.TypesOfEnemies = 0;
    }

    public GenericBounty(int id, string name, string shortDescription, string description, QuestType type) : base(id, name, shortDescription, description, type, BountyType.Generic)
    {
        this.TypesOfEnemies = 0;
    }

    new public void SetProperties(int id, QuestType type)
    {
        base.SetProperties(id, type, BountyType.Generic);
        this.TypesOfEnemies = 0;
    }

    new public void SetProperties(int id, string questName, string shortDescription, string description, QuestType type)
    {
        base.SetProperties(id, questName, shortDescription, description, type, BountyType.Generic);
        this.TypesOfEnemies = 0;
    }
}

[System.Serializable]
[CreateAssetMenu(fileName = "Bounty Quest", menuName = "TaldeVan/Quests/Create Specific Bounty Quest File", order = 2)]
public class SpecificBounty : BountyQuest
{
    [HideInInspector]
    public List<QuestEnemies> QuestEnemies;

    public SpecificBounty(int id, QuestType type) : base(id, type, BountyType.Specific)
    {
        // Each constructor and SetProperties call assigns a new empty list, so any enemies already
        // configured on the asset are discarded by SetProperties.
        this.QuestEnemies = new List<QuestEnemies>();
    }

    public SpecificBounty(int id, string name, string shortDescription, string description, QuestType type) : base(id, name, shortDescription, description, type, BountyType.Specific)
    {
        this.QuestEnemies = new List<QuestEnemies>();
    }
    
    new public void SetProperties(int id, QuestType type)
    {
        base.SetProperties(id, type, BountyType.Specific);
        this.QuestEnemies = new List<QuestEnemies>();
    }

    new public void SetProperties(int id, string questName, string shortDescription, string description, QuestType type)
    {
        base.SetProperties(id, questName, shortDescription, description, type, BountyType.Specific);
        this.QuestEnemies = new List<QuestEnemies>();
    }
}

[System.Serializable]
public class QuestEnemies
{
    public SpecificBountyEnemies EnemyType;
    public int NumberOfEnemies;
}

[System.Serializable]
[CreateAssetMenu(fileName = "Completion Castle Health Quest", menuName = "TaldeVan/Quests/Create Completion Castle Health Quest", order = 2)]
public class CompletionCastleHealth : CompletionQuest
{
	/// <summary>
	/// Parameterless constructor used by Unity's CreateInstance. It leaves CastleHealthPercentage
	/// at 0.
	/// </summary>
	public CompletionCastleHealth() {}

    public CompletionCastleHealth(int id, QuestType type) : base(id, type)
    {
    }

    public CompletionCastleHealth(int id, string name, string shortDescription, string description, QuestType type) : base(id, name, shortDescription, description, type)
    {
    }

    // Players must finish with a target castle life
    // The percentage of the life must be defined in the designer
    [HideInInspector]
    [Range(0f,100f)]
    public int CastleHealthPercentage;

    new public void SetProperties(int id, QuestType type)
    {
        base.SetProperties(id, type);
        this.CastleHealthPercentage = 100;
    }  
    new public void SetProperties(int id, string questName, string shortDescription, string description, QuestType type)
    {
        base.SetProperties(id, questName, shortDescription, description, type);
        this.CastleHealthPercentage = 100;
    }
}

[System.Serializable]
[CreateAssetMenu(fileName = "Completion Enemy Damage Quest", menuName = "TaldeVan/Quests/Create Completion Enemy Damage Quest", order = 2)]
public class CompletionEnemyDamage : CompletionQuest
{
    // Completion must be finished not taking damage from any or some enemies
    [HideInInspector]
    public EnemyDamageType EnemyTypes;


    public CompletionEnemyDamage() {}

    public CompletionEnemyDamage(int id, QuestType type) : base(id, type)
    {
    }

    public CompletionEnemyDamage(int id, string name, string shortDescription, string description, QuestType type) : base(id, name, shortDescription, description, type)
    {
    }
    /// <summary>
    /// Unlike the other subclasses, neither overload resets EnemyTypes, so any value already on the
    /// asset survives.
    /// </summary>
    new public void SetProperties(int id, QuestType type)
    {
        base.SetProperties(id, type);
    }    
    new public void SetProperties(int id, string questName, string shortDescription, string description, QuestType type)
    {
        base.SetProperties(id, questName, shortDescription, description, type);
    }
}

/// <summary>
/// Has no CreateAssetMenu attribute, so only its subclasses are made from the menu. Its overloads
/// simply forward to Quest.
/// </summary>
public class CompletionQuest : Quest
{
    public CompletionQuest() {}
    public CompletionQuest(int id, QuestType type) : base(id, type)
    {
    }
    public CompletionQuest(int id, string name, string shortDescription, string description, QuestType type) : base(id, name, shortDescription, description, type)
    {
    }

    new public void SetProperties(int id, QuestType type)
    {
        base.SetProperties(id, type);
    }
    new public void SetProperties(int id, string questName, string shortDescription, string description, QuestType type)
    {
        base.SetProperties(id, questName, shortDescription, description, type);
    }
}

[System.Serializable]
public class Quest : ScriptableObject
{
    // This id must match with the QuestWatcher id parameter
    public int Id;

    // the quest type is used for spawnear properly the quest manager scripts as a ResourceWatcher or BountyWatcher
    public QuestType Type;
    /// <summary>
    /// Defaults to 1 in both the constructor and SetProperties.
    /// </summary>
    public int Coins;
    public string Name;
    public string ShortDescription;
    public string Description;

    // Localization key used to get Name, ShortDescription and Description from string tables
    public Localization_QuestKey LocalizationKey;

    public bool IsComplete;

    public Quest() {}
    public Quest(int id, QuestType type)
    {
        this.Id = id;
        this.IsComplete = false;
        this.Type = type;
        
        // Default values
        this.Coins = 1;

        this.LocalizationKey = Localization_QuestKey.Undefined;
    }
    /// <summary>
    /// Chains to the two-argument constructor first, so id, type, coins and the completion flag are
    /// set before the texts. LocalizationKey ends as Undefined on either path.
    /// </summary>
    public Quest(int id, string name, string shortDescription, string description, QuestType type) : this(id, type)
    {
        this.Name = name;
        this.ShortDescription = shortDescription;
        this.Description = description;

        this.LocalizationKey = Localization_QuestKey.Undefined;
    }

    // Used in editor when creating the default quests asset files.
    public void SetProperties(int id, QuestType type)
    {
        this.Id = id;
        this.IsComplete = false;
        this.Type = type;
        
        // Default values
        this.Coins = 1;

        this.LocalizationKey = Localization_QuestKey.Undefined;
    }    
    /// <summary>
    /// This call binds to Quest's own two-argument SetProperties, even on a subclass, so
    /// subclass-specific resets are not run from here.
    /// </summary>
    public void SetProperties(int id, string questName, string shortDescription, string description, QuestType type)
    {
        this.SetProperties(id, type);
        this.Name = questName;
        this.ShortDescription = shortDescription;
        this.Description = description;

        this.LocalizationKey = Localization_QuestKey.Undefined;
    }
}

[System.Serializable]
[CreateAssetMenu(fileName = "Resources Quest", menuName = "TaldeVan/Quests/Create Resource Quest File", order = 1)]
public class ResourceQuest : Quest
{
    [HideInInspector]
    public List<ResourcesEntry> QuestItems;

    public ResourceQuest(int id, QuestType type) : base(id, type)
    {
    }
    public ResourceQuest(int id, string name, string shortDescription, string description, QuestType type) : base(id, name, shortDescription, description, type)
    {
    }
    
    new public void SetProperties(int id, QuestType type)
    {
        base.SetProperties(id, type);
        this.QuestItems = new List<ResourcesEntry>();
    }

    new public void SetProperties(int id, string questName, string shortDescription, string description, QuestType type)
    {
        base.SetProperties(id, questName, shortDescription, description, type);
        this.QuestItems = new List<ResourcesEntry>();
    }
}

[System.Serializable]
public class ResourcesEntry
{
    public QuestResourceType ResourceType;
    public int NumberOfResources;
}
