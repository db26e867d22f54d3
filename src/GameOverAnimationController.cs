/*
 * Waits for the dialogue on the same GameObject to reach a set part. It then triggers the appear
 * animation, disables the dialogue component and loads scene 0 eight seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using LitMotion;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(DialogueController))]
public class GameOverAnimationController : MonoBehaviour
{
    [SerializeField] private int _appearIndex;
    [SerializeField] private Animator _animator;

    private DialogueController _dialogueController;

    private void Start()
    {
        _dialogueController = GetComponent<DialogueController>();

        _dialogueController.DialoguePartChanged += OnDialoguePartChanged;
    }

    private void OnDestroy()
    {
        _dialogueController.DialoguePartChanged -= OnDialoguePartChanged;
    }

    private void OnDialoguePartChanged(int index)
    {
        if (index == _appearIndex)
        {
            _animator.SetTrigger("Appear");
            // The timer is a coroutine on this component, so disabling the dialogue controller on
            // the next line does not stop it.
            StartCoroutine(TimerProcess());
            _dialogueController.enabled = false;
        }
    }

    private IEnumerator TimerProcess()
    {
        yield return new WaitForSeconds(8f);
        SceneManager.LoadScene(0);
    }
}
