using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base watcher; each Verify overload returns true unless a subclass overrides it, so the wrong
/// overload always passes.
/// </summary>
[Serializable]
public class QuestWatcher
{
	
	/// <summary>
	/// Index of the quest this watcher is watching
	/// </summary>
	public int QuestIndex { get; protected set; }
	public QuestType QuestType { get; protected set; }
	/// <summary>
	/// Set when the watcher is created.
	/// </summary>
	public Quest QuestBeingWatched { get; protected set; } // set al principio, cuando creamos el watcher

	public virtual bool Verify(List<QuestEnemies> enemiesHit) { return true; }

	public virtual bool Verify(FlexBountyEnemies shotTypes) { return true; }

	public virtual bool Verify(List<ResourcesEntry> craftedResources) { return true; }

    public virtual bool VerifyGenericBounty(int differentEnemies) { return true; }

    public virtual bool Verify(int castleHp) { return true; }

    public virtual bool Verify(EnemyDamageType enemyTypes) { return true; }

}
