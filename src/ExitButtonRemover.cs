using UnityEngine;

public class ExitButtonRemover : MonoBehaviour
{
    void Start()
    {
#if UNITY_WEBGL
        Destroy(gameObject);
#endif
    }
}
