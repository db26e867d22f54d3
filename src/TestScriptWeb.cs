/*
 * Keeps the first instance alive across scene loads. Pressing Right Control loads the next scene
 * by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestScriptWeb : MonoBehaviour
{
    public static bool InstanceKept = false;
    private void Start()
    {
        if (InstanceKept) return;
        DontDestroyOnLoad(gameObject);
        InstanceKept = true;
    }
    private void Update()
    {
       if (Input.GetKeyDown(KeyCode.RightControl)) SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1); 
    }
}
