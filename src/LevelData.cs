/*
 * Per-level save record inside an arc: only index 0 starts unlocked, and ChangeLevelName
 * recomputes the name from index and arc.
 */
using System;

[Serializable]
public class LevelData
{
    public int index;
    public ArcId arcId;
    public string canonicalName;
    public bool isUnlocked;
    public bool isComplete;
    public QuestData[] quests;

    public LevelData(int index, ArcId arcId)
    {
        this.index = index;
        this.arcId = arcId;
        isUnlocked = index == 0;
        isComplete = false;
        canonicalName = NameHelper.GetLevelName(index, arcId);
        // Three quest slots, but only slot 0 is filled here.
        quests = new QuestData[3];

        quests[0] = new QuestData(0, QuestType.LevelComplete, 1, arcId, index);
    }

    public void ChangeLevelName()
    {
        canonicalName = NameHelper.GetLevelName(index, arcId);
    }
}
