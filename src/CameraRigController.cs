using UnityEngine;

public class CameraRigController : MonoBehaviour
{
    // 카메라가 따라갈 캐릭터(타겟)를 지정
    [SerializeField] private GameObject _target;

    /// <summary>
    /// Runs after every Update, so the rig follows the target's latest position.
    /// </summary>
    private void LateUpdate()
    {
        // 타겟이 지정되어 있지 않으면 실행하지 않음
        if (_target != null)
        {
            // 카메라 위치를 타겟 위치로 업데이트 (따라가기)
            transform.position = _target.transform.position;
        }
    }
}
