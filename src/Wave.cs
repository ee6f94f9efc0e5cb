/*
 * Serializable per-wave data with separate spawn times, spawner delays and enemy sets for one to
 * four players; WaveLoader reads it.
 */
using System;

[Serializable]
public class Wave
{
    public int TimeToSpawn1Player, TimeToSpawn2Players, TimeToSpawn3Players, TimeToSpawn4Players;

    public Spawner A0Spawner;
    public Spawner B0Spawner;

    public Wave()
    {
        TimeToSpawn1Player = 0;
        TimeToSpawn2Players = 0;
        TimeToSpawn3Players = 0;
        TimeToSpawn4Players = 0;

        // New waves start with both spawners disabled, zero delays and empty enemy sets, so
        // WaveLoader builds only id-only LevelSpawners until a spawner is enabled.
        A0Spawner = new Spawner { Id = SpawnerId.A0, Delay1Player = 0, Delay2Players = 0, Delay3Players = 0, Delay4Players = 0, IsDisabled = true, Enemies1Player = new EnemySet(), Enemies2Players = new EnemySet(), Enemies3Players = new EnemySet(), Enemies4Players = new EnemySet() };
        B0Spawner = new Spawner { Id = SpawnerId.B0, Delay1Player = 0, Delay2Players = 0, Delay3Players = 0, Delay4Players = 0, IsDisabled = true, Enemies1Player = new EnemySet(), Enemies2Players = new EnemySet(), Enemies3Players = new EnemySet(), Enemies4Players = new EnemySet() };
    }
}
