/*
 * Holds one spawner's resolved settings for a level: its id, delay, enemy counts and which enemy
 * rows are enabled. SumOfEnemies totals only the enabled rows, and ChangeEnemySet replaces the
 * counts later.
 */
using UnityEngine;

public class LevelSpawner
{
  public SpawnerId Id { get; private set; }
  public bool IsDisabled { get; private set; }
  public int Delay { get; private set; }
  public EnemySet Enemies { get; private set; }
  public bool IsMeleeEnabled { get; private set; }
  public bool IsRangedEnabled { get; private set; }
  public bool IsAdvMeleeEnabled { get; private set; }
  public bool IsAdvRangedEnabled { get; private set; }
  public bool IsSpecBufferEnabled { get; private set; }
  public bool IsSpecTransmuterEnabled { get; private set; }
  public bool IsSpecDisablerEnabled { get; private set; }

  /// <summary>
  /// Leaves Enemies null, so Enemies must be set through ChangeEnemySet before SumOfEnemies runs on
  /// this spawner.
  /// </summary>
  public LevelSpawner(SpawnerId id, int delay, bool isMeleeEnabled, bool isRangedEnabled, bool isAdvMeleeEnabled,
    bool isAdvRangedEnabled, bool isSpecBufferEnabled, bool isSpecTransmuterEnabled, bool isSpecDisablerEnabled)
  {
    Id = id;
    IsDisabled = false;
    Delay = delay;
    IsMeleeEnabled = isMeleeEnabled;
    IsRangedEnabled = isRangedEnabled;
    IsAdvMeleeEnabled = isAdvMeleeEnabled;
    IsAdvRangedEnabled = isAdvRangedEnabled;
    IsSpecTransmuterEnabled = isSpecTransmuterEnabled;
    IsSpecDisablerEnabled = isSpecDisablerEnabled;
    IsSpecBufferEnabled = isSpecBufferEnabled;
  }

  public LevelSpawner(SpawnerId id, int delay, EnemySet enemies, bool isMeleeEnabled, bool isRangedEnabled,
    bool isAdvMeleeEnabled, bool isAdvRangedEnabled, bool isSpecBufferEnabled, bool isSpecTransmuterEnabled,
    bool isSpecDisablerEnabled) : this(
    id, delay, isMeleeEnabled, isRangedEnabled, isAdvMeleeEnabled, isAdvRangedEnabled, isSpecBufferEnabled,
    isSpecTransmuterEnabled, isSpecDisablerEnabled)
  {
    Enemies = enemies;
  }

  /// <summary>
  /// Creates a disabled spawner with no delay, rows or enemies; SumOfEnemies returns 0 for it
  /// without reading Enemies.
  /// </summary>
  public LevelSpawner(SpawnerId id)
  {
    Id = id;
    IsDisabled = true;
  }

  /// <summary>
  /// Adds the count of each enabled row; with melee 3 and ranged 2 enabled and advanced melee 4
  /// disabled, the result is 5.
  /// </summary>
  public int SumOfEnemies()
  {
    if (IsDisabled) return 0;

    int sum = 0;
    if (IsMeleeEnabled) sum += Enemies.MeleeEnemies;
    if (IsRangedEnabled) sum += Enemies.RangedEnemies;
    if (IsAdvMeleeEnabled) sum += Enemies.AdvancedMeleeEnemies;
    if (IsAdvRangedEnabled) sum += Enemies.AdvancedRangedEnemies;
    if (IsSpecTransmuterEnabled) sum += Enemies.SpecialistTransmuterEnemies;
    if (IsSpecDisablerEnabled) sum += Enemies.SpecialistDisablerEnemies;
    if (IsSpecBufferEnabled) sum += Enemies.SpecialistBufferEnemies;
    return sum;
  }

  /// <summary>
  /// Replaces only the counts; the enabled rows and the delay stay as they were.
  /// </summary>
  public void ChangeEnemySet(EnemySet enemySet)
  {
    Enemies = enemySet;
  }
}
