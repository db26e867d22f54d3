/*
 * Serialized entry pairing a speaking character with the text typed for them.
 */
using System;
using JalroNex.Intro;
using UnityEngine;

[Serializable]
public class DialogueData {
  public DialogueCharacterData CharacterData;
  [TextArea]
  public string Text;
}
