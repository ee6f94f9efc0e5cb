/*
 * Serializable record of one quest's id, type, coin reward, completion and location by arc and
 * level; a new quest always starts incomplete.
 */
using UnityEngine;

[System.Serializable]
public class QuestData
{
    public int id;
    public QuestType type;
    public int coins;
    public bool isComplete;
    public ArcId arc; // Index of the world
    public int levelIndex; // Index of the scene

    public QuestData(int id, QuestType type, int coins, ArcId arcIndex, int levelIndex)
    {
            this.id = id;
            this.type = type;
            this.coins = coins;
            this.isComplete = false;
            this.arc = arcIndex;
            this.levelIndex = levelIndex;
    }
}
