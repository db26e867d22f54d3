/*
 * Loads the scene named in the inspector when the sibling DialogueController raises
 * OnDialogueEnded, after Return is pressed past the last part.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(DialogueController))]
public class GoToGame : MonoBehaviour {
  [SerializeField]
  private string _loadSceneName;

  private DialogueController _dialogueController;
  
  private void Start() {
    _dialogueController = GetComponent<DialogueController>();
    _dialogueController.OnDialogueEnded += OnDialogueEnded;
  }

  private void OnDestroy() {
    _dialogueController.OnDialogueEnded -= OnDialogueEnded;
  }

  private void OnDialogueEnded() {
    SceneManager.LoadScene(_loadSceneName);
  }
}
