/*
 * Turns Wave data into a runtime WaveSpawn for a chosen player count. Each of the two Spawner
 * entries becomes a LevelSpawner using that count's delay, then receives that count's EnemySet.
 * The WaveSpawn is built last, with that count's spawn time. Player counts outside 1 to 4 yield
 * null.
 */
using System.Collections.Generic;

public static class WaveLoader
{
    public static WaveSpawn GetWaveSpawn(Wave wave, int numberOfPlayers)
    {
        var a0Spawner = wave.A0Spawner;
        var b0Spawner = wave.B0Spawner;

        var a0LevelSpawner = GetLevelSpawner(a0Spawner, numberOfPlayers);
        var b0LevelSpawner = GetLevelSpawner(b0Spawner, numberOfPlayers);

        // Enemy sets are applied before the WaveSpawn below is built, because its constructor
        // reads SumOfEnemies from both spawners once.
        ChangeEnemySets(numberOfPlayers, new KeyValuePair<LevelSpawner, Spawner>(a0LevelSpawner, a0Spawner), new KeyValuePair<LevelSpawner, Spawner>(b0LevelSpawner, b0Spawner));

        switch (numberOfPlayers)
        {
            case 1:
                return new WaveSpawn(wave.TimeToSpawn1Player, 1, a0LevelSpawner, b0LevelSpawner);
            case 2:
                return new WaveSpawn(wave.TimeToSpawn2Players, 2, a0LevelSpawner, b0LevelSpawner);
            case 3:
                return new WaveSpawn(wave.TimeToSpawn3Players, 3, a0LevelSpawner, b0LevelSpawner);
            case 4:
                return new WaveSpawn(wave.TimeToSpawn4Players, 4, a0LevelSpawner, b0LevelSpawner);
            default:
                // For such counts the level spawners above are still built, with delay 0 and no
                // enemy-set change, but they are discarded.
                return null;
        }
    }

    private static LevelSpawner GetLevelSpawner(Spawner spawner, int numberOfPlayers)
    {
        // Stays 0 for counts outside 1 to 4. For example, 3 players with Delay3Players = 5 gives a
        // delay of 5.
        var delay = 0;

        switch (numberOfPlayers)
        {
            case 1:
                delay = spawner.Delay1Player;
                break;
            case 2:
                delay = spawner.Delay2Players;
                break;
            case 3:
                delay = spawner.Delay3Players;
                break;
            case 4:
                delay = spawner.Delay4Players;
                break;
        }

        // A disabled spawner keeps only its id and ignores the delay and row flags; an enabled one
        // copies all seven row flags.
        return spawner.IsDisabled ? new LevelSpawner(spawner.Id) : new LevelSpawner(spawner.Id, delay, spawner.IsMeleeRowEnabled, spawner.IsRangedRowEnabled, spawner.IsAdvMeleeRowEnabled, spawner.IsAdvRangedRowEnabled, spawner.IsSpecBufferRowEnabled, spawner.IsSpecTransmuterRowEnabled, spawner.IsSpecDisablerRowEnabled);
    }

    private static void ChangeEnemySets(int numberOfPlayers, params KeyValuePair<LevelSpawner, Spawner>[] levelSpawners)
    {
        // Each LevelSpawner gets the EnemySet of its paired Spawner for the same count; other
        // counts change nothing.
        switch (numberOfPlayers)
        {
            case 1:
                foreach (var levelSpawner in levelSpawners)
                {
                    levelSpawner.Key.ChangeEnemySet(levelSpawner.Value.Enemies1Player);
                }
                break;
            case 2:
                foreach (var levelSpawner in levelSpawners)
                {
                    levelSpawner.Key.ChangeEnemySet(levelSpawner.Value.Enemies2Players);
                }
                break;
            case 3:
                foreach (var levelSpawner in levelSpawners)
                {
                    levelSpawner.Key.ChangeEnemySet(levelSpawner.Value.Enemies3Players);
                }
                break;
            case 4:
                foreach (var levelSpawner in levelSpawners)
                {
                    levelSpawner.Key.ChangeEnemySet(levelSpawner.Value.Enemies4Players);
                }
                break;
        }
    }
}
