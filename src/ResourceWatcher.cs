/*
 * Tracks crafted resources for a resource quest and checks them against per-type maximum counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceWatcher : QuestWatcher
{
	public ResourceWatcher(int questIndex, Quest quest)
	{
		QuestIndex = questIndex;
		QuestType = QuestType.Resource;
		QuestBeingWatched = quest;
		// Starts empty so QuestManager can add running counts to it as items are crafted.
		CurrentResources = new List<ResourcesEntry>();
	}

	public List<ResourcesEntry> CurrentResources { get; private set;}
    public List<ResourcesEntry> QuestResources { get; private set;}
    
	public void SetQuestParameters(List<ResourcesEntry> resources)
	{
		QuestResources = resources;
	}
	
	/// <summary>
	/// Crafting exactly the maximum still counts as meeting the quest.
	/// </summary>
	private bool CompletionCondition (int crafted, int maximum)
	{
		return crafted <= maximum;
	}

    /// <summary>
    /// Fails when any crafted entry exceeds the maximum for its type: with a maximum of 3, crafting
    /// 3 passes and crafting 4 fails. Types never crafted, and crafted types absent from
    /// QuestResources, pass, so an empty crafted list returns true.
    /// </summary>
    public override bool Verify(List<ResourcesEntry> craftedResources)
    {
	    for (int i = 0; i < QuestResources.Count; i++)
	    {
			var questResource = QuestResources[i];
			for (int j = 0; j < craftedResources.Count; j++) 
            {
				var craftedResource = craftedResources[j];
                
				if (craftedResource.ResourceType != questResource.ResourceType) continue;
	            
				Debug.Log($"[RWatcher]: Resource: {questResource.ResourceType}");
                Debug.Log($"[RWatcher]:{questResource.ResourceType} Max: {questResource.NumberOfResources}, Crafted: {craftedResource.NumberOfResources}");
	            
                if (CompletionCondition(craftedResource.NumberOfResources, questResource.NumberOfResources)) continue;
                
                Debug.Log($"[RWatcher]: Player crafted at least or more than {questResource.NumberOfResources}. Quest failed.");
                return false;
			}
	    }

	    return true;
    }
}
