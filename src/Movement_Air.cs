/*
 * A MonoBehaviour whose Start and Update are empty, so it does not yet implement the movement
 * contract.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UIElements;

public class Movement_Air : MonoBehaviour
{
    #region 유니티 생명주기 부분
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
    #endregion
}
