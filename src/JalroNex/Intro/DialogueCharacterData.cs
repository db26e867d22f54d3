using UnityEngine;

namespace JalroNex.Intro
{
    /// <summary>
    /// A dialogue speaker: the name shown with the portrait, eye and mouth sprites.
    /// </summary>
    [CreateAssetMenu(fileName = "New Dialogue Character", menuName = "Game/Dialogue Character")]
    public class DialogueCharacterData : ScriptableObject
    {
        public string Name;
        public Sprite MainSprite;
        public Sprite EyeOpen;
        public Sprite EyeClose;
        public Sprite MouthOpen;
        public Sprite MouthClose;
    }
}
