using System.Collections.Generic;
using UnityEngine;

public class ResourceWatcher : QuestWatcher
{
	public ResourceWatcher(int questIndex, Quest quest)
	{
		QuestIndex = questIndex;
		QuestType = QuestType.Resource;
		QuestBeingWatched = quest;
		CurrentResources = new List<ResourcesEntry>();
	}

	public List<ResourcesEntry> CurrentResources { get; private set;}
    public List<ResourcesEntry> QuestResources { get; private set;}
    
	public void SetQuestParameters(List<ResourcesEntry> resources)
	{
		QuestResources = resources;
	}
	
	/// <summary>
	/// Resource quests are maximums: crafting exactly the limit still passes.
	/// </summary>
	private bool CompletionCondition (int crafted, int quest)
	{
		return crafted <= quest;
	}

    public override bool Verify(List<ResourcesEntry> craftedResources)
    {
	    // Required resources never crafted are skipped, so they pass with zero.
	    for (int i = 0; i < QuestResources.Count; i++)
	    {
			var q = QuestResources[i];
			// Example: limit 3 wood, crafted 4 wood, so 4 <= 3 is false and the quest fails.
			for (int j = 0; j < craftedResources.Count; j++) 
            {
				var c = craftedResources[j];
                
				if (c.ResourceType != q.ResourceType) continue;
	            
				Debug.Log($"[RWatcher]: Resource: {q.ResourceType}");
                Debug.Log($"[RWatcher]:{q.ResourceType} Max: {q.NumberOfResources}, Crafted: {c.NumberOfResources}");
	            
                if (CompletionCondition(c.NumberOfResources, q.NumberOfResources)) continue;
                
                Debug.Log($"[RWatcher]: Player crafted at least or more than {q.NumberOfResources}. Quest failed.");
                return false;
			}
	    }

	    return true;
    }
}
