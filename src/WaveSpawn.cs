/// <summary>
/// Runtime description of one wave: the spawn time and both LevelSpawners for the selected player
/// count, plus their total enemy count.
/// </summary>
public class WaveSpawn
{
    public int TimeToSpawn { get; private set; }
    public int SelectedNumberOfPlayers { get; private set; }
    public LevelSpawner A0Spawner;
    public LevelSpawner B0Spawner;
    public int NumberOfEnemies;

    public WaveSpawn(int timeToSpawn, int selectedNumberOfPlayers, LevelSpawner a0Spawner, LevelSpawner b0Spawner)
    {
        TimeToSpawn = timeToSpawn;
        SelectedNumberOfPlayers = selectedNumberOfPlayers;
        A0Spawner = a0Spawner;
        B0Spawner = b0Spawner;
        // Computed once here, so later enemy-set changes are not reflected; both spawners must be
        // non-null.
        NumberOfEnemies = a0Spawner.SumOfEnemies() + b0Spawner.SumOfEnemies();
    }
}
