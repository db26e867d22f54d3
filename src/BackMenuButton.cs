/*
 * Returns to a menu scene by build index when the button on the same GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Button))]
public class BackMenuButton : MonoBehaviour
{
    [SerializeField] private int _menuSceneIndex;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(Clicked);
    }

    private void Clicked()
    {
        // Marks a scene load as in progress so the controller's unit-list handler does not also
        // load the game-over scene during the switch.
        if (GameWinOverController.Instance != null)
        {
            GameWinOverController.Instance.SceneLoading = true;
        }
        SceneManager.LoadScene(_menuSceneIndex);
    }
}
