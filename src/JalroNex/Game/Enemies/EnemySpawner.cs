/*
 * Spawns waves of enemies at night from the EnemyData assets under the Enemies resources folder,
 * cycling through SpawnPoints. Each night raises both the unlock difficulty and the extra count
 * added to every type, so waves grow steadily. Enemies read SpawnPoints through Instance, which is
 * set in Start.
 */
using JalroNex.Game.World;
using UnityEngine;

namespace JalroNex.Game.Enemies
{
    public class EnemySpawner : MonoBehaviour
    {
        private const string ENEMIES_FOLDER_PATH = "Enemies";

        public static EnemySpawner Instance { get; private set; }

        public Transform[] SpawnPoints;

        private static EnemyData[] _enemyDatas;

        private int _difficulty;

        private int _enemySpawnDifficulty;

        private void Start()
        {
            // The loaded asset array is static, so it is loaded once and reused by later spawners.
            if (_enemyDatas == null) _enemyDatas = UnityEngine.Resources.LoadAll<EnemyData>(ENEMIES_FOLDER_PATH);

            Instance = this;
        }

        private void OnEnable()
        {
            // OnEnable runs before Start, so DayNightCycle.Instance must already exist when this
            // component is enabled.
            DayNightCycle.Instance.WorldTimeChanged += OnWorldTimeChanged;
        }

        private void OnDisable()
        {
            DayNightCycle.Instance.WorldTimeChanged -= OnWorldTimeChanged;
        }

        private void OnWorldTimeChanged(WorldTime time)
        {
            if (time == WorldTime.Night)
            {
                Spawn();
            }else if (time == WorldTime.Day)
            {
                Revoke();
            }
        }

        private void Spawn()
        {
            // Difficulty rises before use, so the first night spawns only types with Difficulty 1
            // or lower.
            _difficulty++;

            int spawnIndex = 0;
            
            foreach (EnemyData enemyData in _enemyDatas)
            {
                if (_difficulty >= enemyData.Difficulty)
                {
                    // Each eligible type spawns its base count plus one per earlier night: a type
                    // with MaxCountInGen 4 spawns 4 on the first night and 5 on the second.
                    int maxCountInGen = enemyData.MaxCountInGen + _enemySpawnDifficulty;

                    Debug.Log($"\nСпавним врага: {enemyData.name} в количестве: {maxCountInGen}\n" +
                              $" Максимум может заспавнится: {maxCountInGen}\n Сложность: {_difficulty}");
                    for (int i = 0; i < maxCountInGen; i++)
                    {
                        // The index advances before use and wraps, so with three points the order
                        // is 1, 2, 0, 1 and so on, continuing across types within a night.
                        spawnIndex = (int)Mathf.Repeat(spawnIndex + 1,SpawnPoints.Length);
                        Transform spawnPoint = SpawnPoints[spawnIndex];
                        // A random offset inside a unit circle spreads enemies around the point.
                        Instantiate(enemyData.Prefab, (Vector2)spawnPoint.position + Random.insideUnitCircle, Quaternion.identity);
                    }
                }
            }

            _enemySpawnDifficulty++;
        }

        private void Revoke()
        {
        }
    }
}
