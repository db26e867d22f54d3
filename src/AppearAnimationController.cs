/*
 * Drives scene effects from the sibling DialogueController. Reaching one configured part index
 * plays the appear animation and hides the dialogue panel. Another index shows the panel again,
 * and a third fades to a black screen and, 3.1 seconds later, loads build scene 0.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(DialogueController))]
public class AppearAnimationController : MonoBehaviour {
  [SerializeField]
  private int _appearIndex;
  [SerializeField]
  private int _dissapearIndex;
  [SerializeField]
  private int _blackScreenIndex;

  [SerializeField]
  private CanvasGroup _dialoguePanel;
  [SerializeField]
  private Animator _animatorBlackScreen;
  [SerializeField]
  private Animator _animator;

  private DialogueController _dialogueController;

  private void Start() {
    _dialogueController = GetComponent<DialogueController>();
    _dialogueController.DialoguePartChanged += OnDialoguePartChanged;
  }

  private void OnDestroy() {
    _dialogueController.DialoguePartChanged -= OnDialoguePartChanged;
  }

  /// <summary>
  /// The checks run in order, so if two indices are set equal only the first match acts. Part 0
  /// never arrives here, because the controller does not raise the event for its first part.
  /// </summary>
  private void OnDialoguePartChanged(int index) {
    if(index == _appearIndex) {
      _animator.SetTrigger("Appear");
      _dialoguePanel.alpha = 0;
      return;
    }

    if (index == _dissapearIndex) {
      _dialoguePanel.alpha = 1;
      return;
    }

    if (index == _blackScreenIndex) {
      _animatorBlackScreen.SetTrigger("Appear");

      StartCoroutine(TimerProcess());
    }
  }

  private IEnumerator TimerProcess() {
    yield return new WaitForSeconds(3.1f);

    SceneManager.LoadScene(0);
  }
}
