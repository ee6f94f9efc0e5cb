/*
 * Serializable value type bundling a quest's display data: localization key, name and texts,
 * completion, coin reward, resource entries and an optional enemy count.
 */
using System;
using System.Collections.Generic;

[System.Serializable]
public struct QuestInfo
{
	public int Id
;
	public QuestType Type;
    public Localization_QuestKey Key;
	public string Name;

	public string ShortDescription; // Want to kill this boss without dying

	public string Description;

	public bool IsComplete;
	public int Coins;
	/// <summary>
	/// Nullable, so null marks a quest with no enemy count rather than a count of zero.
	/// </summary>
	public int? NumberOfEnemies;
	public List<ResourcesEntry> Resources;

    public QuestInfo(int id, QuestType type, Localization_QuestKey key, string name, string shortDescription, string description, bool isComplete, int coins, List<ResourcesEntry> resources, int? numberOfEnemies)
	{
		this.Id = id;
		this.Type = type;
		this.Key = key;
		this.Name = name;
		this.ShortDescription = shortDescription;
		this.Description = description;
		this.IsComplete = isComplete;
		this.Coins = coins;
		this.Resources = resources;
		this.NumberOfEnemies = numberOfEnemies;
	}
}
