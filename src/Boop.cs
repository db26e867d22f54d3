/*
 * MonoBehaviour whose Start and Update hooks contain no statements.
 */
using UnityEngine;

public class Boop : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
        
    }
}
