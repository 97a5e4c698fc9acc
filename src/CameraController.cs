/*
 * Keeps the camera at a fixed offset from a target and aimed at a point above it. Update
 * recomputes the desired position and the look point from the target's position, and FixedUpdate
 * moves and turns the camera to them.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    [Header("Target Settings")]
    [SerializeField] private GameObject _target;
    [SerializeField] private Vector3 _lookAt = new Vector3(0f, 1.2f, 0f);
    [SerializeField] private Vector3 _offset = new Vector3(0f, 15f, -7f);
    [Header("Follow Camera Settings")]
    [SerializeField] private Define.CameraMode _cameraMode;
    private Vector3 _desiredPosition;
    private Vector3 _lookAtPosition;

    private void Start()
    {
        // With no target assigned, the first object tagged Player becomes the target, and the
        // camera is not snapped here. It waits for Update to compute positions.
        if (_target == null)
        {
            GameObject player = GameObject.FindWithTag("Player");

            if (player != null)
            {
                _target = player;
            }
        }
        else
        {
            UpdateCameraPositions();
            ApplyCameraPositions();
        }
    }

    private void UpdateCameraPositions()
    {
        Vector3 targetPosition = _target.transform.position;
        // With the default offset (0, 15, -7) and a target at (2, 0, 3), the camera sits at (2,
        // 15, -4) and looks at (2, 1.2, 3).
        _desiredPosition = targetPosition + _offset;
        _lookAtPosition = targetPosition + _lookAt;
    }

    private void ApplyCameraPositions()
    {
        transform.position = _desiredPosition;
        transform.LookAt(_lookAtPosition);
    }

    private void Update()
    {
        if (_target == null)
            return;

        UpdateCameraPositions();
    }

    private void FixedUpdate()
    {
        if (_target == null)
            return;

        ApplyCameraPositions();
    }
}
