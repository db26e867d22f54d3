/*
 * Defines one enemy type: the night from which it spawns, block damage per hit, whole seconds
 * between hits, base count per night and the prefab spawned.
 */
using UnityEngine;

namespace JalroNex.Game.Enemies
{
    [CreateAssetMenu(fileName = "New Enemy Data", menuName =  "Game/Enemy Data")]
    public class EnemyData : ScriptableObject
    {
        public int Difficulty;
        public int Damage = 25;
        public int HitCooldown = 1;
        public int MaxCountInGen = 4;
        public GameObject Prefab;
    }
}
