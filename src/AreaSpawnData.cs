/*
 * Bundles one spawn point with the enemy group spawned there and that group's enemy settings, all
 * set together through the constructor.
 */
using System.Collections.Generic;

public struct AreaSpawnData
{
    public AreaSpawnData(MasterSpawnPoint spawnPoint, MasterEnemyGroup enemyGroup, List<MasterEnemySetting> settings)
    {
        this.SpawnPoint = spawnPoint;
        EnemyGroup = enemyGroup;
        Settings = settings;
    }

    public MasterSpawnPoint SpawnPoint { get; set; }
    public MasterEnemyGroup EnemyGroup { get; set; }
    public List<MasterEnemySetting> Settings { get; set; }
}
