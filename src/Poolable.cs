using UnityEngine;

/// <summary>
/// Marks an object the pool manages; Path names the pool it returns to.
/// </summary>
public class Poolable : MonoBehaviour
{
    public string Path;
}
