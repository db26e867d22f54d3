/*
 * Menu handlers that load the game scene by build index and quit the application. They also toggle
 * panels so that at most one panel opened through OpenPanel is active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainButtons : MonoBehaviour {

    [SerializeField]
    private int _gameSceneIndex;

    private GameObject _currentPanel;
    
    public void Play() {
        SceneManager.LoadScene(_gameSceneIndex);
    }

    public void Exit() {
        Application.Quit();
    }

    /// <summary>
    /// Clicking the open panel closes it. Clicking another panel hides the previous one first.
    /// </summary>
    public void OpenPanel(GameObject panel) {
        if (_currentPanel == panel) {
            _currentPanel.SetActive(false);
            _currentPanel = null;
            return;
        }
        
        if(_currentPanel != null)
            _currentPanel.SetActive(false);

        _currentPanel = panel;
        _currentPanel.SetActive(true);
    }
}
