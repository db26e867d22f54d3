/*
 * Holds a serialized camera reference; its Start hook contains no statements.
 */
using UnityEngine;

public class CameraEdgeChecker : MonoBehaviour
{
    [SerializeField] private Camera _camera;

    private void Start()
    {
        
    }
}
