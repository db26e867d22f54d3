/*
 * Plays a sequence of dialogue parts, typing each one out character by character. Start shows part
 * 0, and each Return press either completes the current typing or moves to the next part, raising
 * DialoguePartChanged. Pressing Return past the last part calls Stop, which ends every coroutine
 * and raises OnDialogueEnded. A typing coroutine runs alongside blinking and mouth coroutines. All
 * of them read the current part through _index and coordinate through _dialogueProcessEnded.
 */
using System;
using System.Collections;
using JalroNex.Game.Audio;
using JalroNex.Intro;
using LitMotion;
using LitMotion.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DialogueController : MonoBehaviour {
  [SerializeField]
  private DialogueData[] _sequence;

  [SerializeField]
  private Image _image;
  [SerializeField]
  private Image _eyes;
  [SerializeField]
  private Image _mouth;
  [SerializeField]
  private Sprite _emptySprite;

  [SerializeField]
  private TMP_Text _text;
  [SerializeField]
  private TMP_Text _nameText;
  [SerializeField]
  private AudioClip _typeSound;
  [SerializeField]
  private float _typeCooldown;

  /// <summary>
  /// Valid only while _index is inside _sequence, which holds from Start until Update steps past
  /// the last part.
  /// </summary>
  public DialogueData CurrentDialoguePart => _sequence[_index];
  public bool IsDialogueStarted { get; private set; }

  public event Action OnDialogueEnded;
  public event Action<int> DialoguePartChanged;

  /// <summary>
  /// Starts at -1 so the increment in Start lands on the first part.
  /// </summary>
  private int _index = -1;
  /// <summary>
  /// False while text is typing. Update then skips instead of advancing, and MouthProcess animates
  /// only in this state.
  /// </summary>
  private bool _dialogueProcessEnded;
  /// <summary>
  /// Read once so every scale punch starts from the portrait's original x scale, applied to all
  /// three axes.
  /// </summary>
  private float _startIconScaleX;
  private Coroutine _currentCoroutine;

  /// <summary>
  /// Cached waits are reused every loop, and the 0.2 s wait also paces the mouth.
  /// </summary>
  private readonly WaitForSeconds _eyesAnimCooldown = new WaitForSeconds(3f);
  private readonly WaitForSeconds _eyesCloseTimer = new WaitForSeconds(0.2f);

  /// <summary>
  /// Collects every punch motion so Stop can cancel them together.
  /// </summary>
  private readonly CompositeMotionHandle _motionHandles = new CompositeMotionHandle();

  private void Start() {
    _index++;
    _startIconScaleX = _image.transform.localScale.x;

    // This call also sets IsDialogueStarted, which must be true before the eye and mouth loops
    // start, or they would exit at once.
    RunDialoguePart(_sequence[_index]);
    
    StartCoroutine(EyesProcess());
    StartCoroutine(MouthProcess());
  }

  private void Update() {
    if (Input.GetKeyDown(KeyCode.Return)) {
      if (_dialogueProcessEnded == false) {
        Skip();
        return;
      }
      
      _index++;
      
      // With three parts, leaving the third makes _index 3, which is greater than 2, so the
      // dialogue stops.
      if (_index > _sequence.Length - 1) {
        Stop();
        return;
      }
      
      RunDialoguePart(_sequence[_index]);
      
      // Raised after the new part has started, carrying its index.
      DialoguePartChanged?.Invoke(_index);
    }
  }
  
  /// <summary>
  /// Stops any earlier typing coroutine so two never append text at once, then shows the speaker's
  /// name and sprites.
  /// </summary>
  private void RunDialoguePart(DialogueData dialogueData) {
    IsDialogueStarted = true;
    
    if (_currentCoroutine != null) {
      StopCoroutine(_currentCoroutine);
    }

    _nameText.text = dialogueData.CharacterData.Name;
    _image.sprite = GetSpriteOrEmpty(dialogueData.CharacterData.MainSprite); 
    _eyes.sprite = GetSpriteOrEmpty(dialogueData.CharacterData.EyeOpen); 
    _mouth.sprite = GetSpriteOrEmpty(dialogueData.CharacterData.MouthClose);
    
    _currentCoroutine = StartCoroutine(DialogueProcess(_sequence[_index]));
  }

  /// <summary>
  /// Typing "Hi" with a _typeCooldown of 0.05 takes about 0.1 s. Each character waits, is appended,
  /// plays the optional sound and gets an upward punch.
  /// </summary>
  private IEnumerator DialogueProcess(DialogueData dialogueData) {
    _dialogueProcessEnded = false;
    var index = 0;
    
    _text.text = string.Empty;

    _motionHandles.Add(
      LMotion.Punch.Create(_startIconScaleX, 0.01f, 5f).WithEase(Ease.OutQuad).BindToLocalScaleXYZ(_image.rectTransform));
    
    foreach (var character in dialogueData.Text) {
      yield return new WaitForSeconds(_typeCooldown);

      _text.text += character.ToString();

      if (_typeSound != null) {
        AudioManager.Play(_typeSound);
      }

      // index counts appended characters, so the punch targets the character just added.
      _motionHandles.Add(LMotion.Punch.Create(Vector3.zero, Vector3.up * 2, 1f).WithEase(Ease.OutQuad).BindToTMPCharPosition(_text, index));
      
      index++;
    }

    _dialogueProcessEnded = true;
  }

  public void Stop() {
    // This also ends EyesProcess and MouthProcess, not only the typing.
    StopAllCoroutines();
    _motionHandles.Cancel();

    IsDialogueStarted = false;
    
    OnDialogueEnded?.Invoke();
  }

  /// <summary>
  /// Shows the whole text immediately and marks typing done, so the next Return advances.
  /// </summary>
  public void Skip() {
    StopCoroutine(_currentCoroutine);
    
    _text.text = CurrentDialoguePart.Text;
    
    _dialogueProcessEnded = true;
  }
  
  /// <summary>
  /// Eyes stay open 3 s, then closed 0.2 s, reading the current part each phase so a speaker change
  /// applies at the next blink.
  /// </summary>
  private IEnumerator EyesProcess() {
    while (IsDialogueStarted) {
      _eyes.sprite = GetSpriteOrEmpty(CurrentDialoguePart.CharacterData.EyeOpen);

      yield return _eyesAnimCooldown;

      _eyes.sprite = GetSpriteOrEmpty(CurrentDialoguePart.CharacterData.EyeClose);
      
      yield return _eyesCloseTimer;
    }
  }

  /// <summary>
  /// While typing, the mouth alternates open and closed every 0.2 s. Otherwise it stays closed.
  /// </summary>
  private IEnumerator MouthProcess() {
    while (IsDialogueStarted) {
      if (_dialogueProcessEnded == false) {
        _mouth.sprite = GetSpriteOrEmpty(CurrentDialoguePart.CharacterData.MouthOpen);
    
        yield return _eyesCloseTimer;
      
        _mouth.sprite = GetSpriteOrEmpty(CurrentDialoguePart.CharacterData.MouthClose);
      
        yield return _eyesCloseTimer;
      }
      else {
        _mouth.sprite = GetSpriteOrEmpty(CurrentDialoguePart.CharacterData.MouthClose);
      }
      
      // Yields a frame on every pass, so the loop does not spin forever within one frame when
      // typing has ended.
      yield return null;
    }
  }

  /// <summary>
  /// Replaces an unset sprite with _emptySprite so an image never shows a missing sprite.
  /// </summary>
  private Sprite GetSpriteOrEmpty(Sprite sprite) {
    if (sprite == null) {
      return _emptySprite;
    }

    return sprite;
  }
}
