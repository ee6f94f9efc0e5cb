/*
 * Editor-serialized spawner setup with a delay and an enemy set for each player count from one to
 * four, plus which enemy rows are enabled. EnemySet holds the per-kind counts.
 */
using UnityEngine;

[System.Serializable]
public class Spawner
{
  public SpawnerId Id;
  public bool IsDisabled;
  /// <summary>
  /// This field is not saved with the asset, so it is false after each load.
  /// </summary>
  [System.NonSerialized]
  public bool Copy2PlayersValue;
  public bool IsMeleeRowEnabled;
  public bool IsRangedRowEnabled;
  public bool IsAdvMeleeRowEnabled;
  public bool IsAdvRangedRowEnabled;
  public bool IsSpecBufferRowEnabled;
  public bool IsSpecTransmuterRowEnabled;
  public bool IsSpecDisablerRowEnabled;
  public int Delay1Player;
  public int Delay2Players;
  public int Delay3Players;
  public int Delay4Players;
  public EnemySet Enemies1Player;
  public EnemySet Enemies2Players;
  public EnemySet Enemies3Players;
  public EnemySet Enemies4Players;

  /// <summary>
  /// New spawners start with only the basic melee and ranged rows enabled.
  /// </summary>
  public Spawner()
  {
    IsMeleeRowEnabled = true;
    IsRangedRowEnabled = true;
    IsAdvMeleeRowEnabled = false;
    IsAdvRangedRowEnabled = false;
    IsSpecBufferRowEnabled = false;
    IsSpecTransmuterRowEnabled = false;
    IsSpecDisablerRowEnabled = false;
  }

  /// <summary>
  /// Player counts outside 1 to 4 get a new EnemySet whose counts are all zero.
  /// </summary>
  public EnemySet GetEnemySet(int numberOfPlayers)
  {
    switch (numberOfPlayers)
    {
      case 1:
        return Enemies1Player;
      case 2:
        return Enemies2Players;
      case 3:
        return Enemies3Players;
      case 4:
        return Enemies4Players;
      default:
        return new EnemySet();
    }
  }
}

/// <summary>
/// How many enemies of each kind a spawner sends.
/// </summary>
[System.Serializable]
public class EnemySet
{
  public int MeleeEnemies;
  public int RangedEnemies;
  public int AdvancedMeleeEnemies;
  public int AdvancedRangedEnemies;
  public int SpecialistTransmuterEnemies;
  public int SpecialistDisablerEnemies;
  public int SpecialistBufferEnemies;
}
