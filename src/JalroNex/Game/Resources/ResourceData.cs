/*
 * Describes one resource type: icon, internal name, display name and the amount the player starts
 * with.
 */
using UnityEngine;

namespace JalroNex.Game.Resources
{
    [CreateAssetMenu(fileName = "New Resource", menuName = "Game/Resource")]
    public class ResourceData : ScriptableObject
    {
        public Sprite Icon;
        public string Name;
        public string DisplayName;
        public int StartCount;
    }
}
