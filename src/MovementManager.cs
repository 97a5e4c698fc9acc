/*
 * A MonoBehaviour whose Start and Update are empty; attaching it adds no behavior.
 */
using UnityEngine;

public class MovementManager : MonoBehaviour
{
    private void Start()
    {
        
    }
    private void Update()
    {
        
    }
}
