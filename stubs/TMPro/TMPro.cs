// Stand-in for TextMesh Pro (TMPro): texts with per-character offsets, a sprite asset that finds
// a sprite's index by name, and a dropdown's value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";

        [NonSerialized] private readonly Dictionary<int, Vector3> _charOffsets = new Dictionary<int, Vector3>();

        internal void SetCharOffset(int index, Vector3 offset) => _charOffsets[index] = offset;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_SpriteAsset : ScriptableObject
    {
        /// <summary>Host side: the sprites, in index order.</summary>
        public List<Sprite> sprites = new List<Sprite>();

        /// <summary>-1 when no sprite has the name.</summary>
        public int GetSpriteIndexFromName(string name) => sprites.FindIndex(sprite => sprite.name == name);
    }

    /// <summary>-1 is no choice, as with a placeholder.</summary>
    public class TMP_Dropdown : Selectable
    {
        public int value;
    }
}
