/*
 * Saved game state: all characters plus one arc array per difficulty, filled by the characters
 * constructor.
 */
using UnityEngine;

[System.Serializable]
public class GameData
{
    public Character[] characterData;
    public ArcData[] easyData;
    public ArcData[] normalData;
    public ArcData[] hardData;

    /// <summary>
    /// Leaves all four arrays null.
    /// </summary>
    public GameData()
    {
    }

    public GameData(Character[] characters)
    {
        this.characterData = characters;
        this.easyData = DataHelper.CreateArcDatas(Difficulty.Easy);
        this.normalData = DataHelper.CreateArcDatas(Difficulty.Normal);
        this.hardData = DataHelper.CreateArcDatas(Difficulty.Hard);
    }
}
