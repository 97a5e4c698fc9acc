/*
 * Tracks one target through four awareness stages, Stage0 to Stage3, using line of sight, distance
 * and time spent in a condition. Each frame, SightDetection sets IsTargetInSight and
 * LastKnownPosition. UpdateDetectionStage then reads that flag and one shared timer to move
 * between stages. The timer is zeroed on every stage change and wherever a stage's own rule resets
 * it, and listeners hear of changes through OnDetectionStageChanged.
 */
using UnityEngine;

public class DetectionSystem : MonoBehaviour
{
    public enum DetectionStage
    {
        Stage0,
        Stage1,
        Stage2,
        Stage3
    }

    [SerializeField] private DetectionStage _dStage = DetectionStage.Stage0;
    public DetectionStage DStage { get { return _dStage; } private set { _dStage = value; } }
    /// <summary>
    /// Invoked with the new stage only when it differs from the current one.
    /// </summary>
    public event System.Action<DetectionStage> OnDetectionStageChanged;

    #region [SightDetection]
    /// <summary>
    /// _fieldOfViewAngle is the full cone width and is halved when compared, so 120 allows 60
    /// degrees either side of forward.
    /// </summary>
    [Header("Sight Detection")]
    [SerializeField] private float _fieldOfViewAngle = 120f;
    /// <summary>
    /// Bounds both the initial target search in Awake and every sight check.
    /// </summary>
    [SerializeField] private float _maxSightDistance = 40f;
    /// <summary>
    /// The seen target must be within this distance to rise from Stage0 to Stage1 and from Stage1
    /// to Stage2.
    /// </summary>
    [SerializeField] private float _detectionDistance = 20f;
    /// <summary>
    /// Stage2 jumps straight to Stage3 when the seen target is within this distance.
    /// </summary>
    [SerializeField] private float _recognitionDistance = 15f;
    [Header("Target")]
    [SerializeField] private LayerMask _targetLayers;
    [SerializeField] private Transform _targetCharacter;
    public Transform TargetCharacter { get { return _targetCharacter; } set { _targetCharacter = value; } }
    /// <summary>
    /// Written only while the target is seen, so it keeps the last seen position after sight is
    /// lost.
    /// </summary>
    [SerializeField] private Vector3 _lastKnownPosition;
    public Vector3 LastKnownPosition { get { return _lastKnownPosition; } set { _lastKnownPosition = value; } }
    [SerializeField] private Vector3 _suspiciousPosition;
    public Vector3 SuspiciousPosition { get { return _suspiciousPosition; } set { _suspiciousPosition = value; } }
    /// <summary>
    /// Obstacle layers are included in the sight ray, so anything on them between the observer and
    /// the target blocks sight.
    /// </summary>
    [SerializeField] private LayerMask _obstacleLayers;
    private bool _isTargetInSight = false;
    public bool IsTargetInSight { get { return _isTargetInSight; } set { _isTargetInSight = value; } }
    #endregion

    #region [Distance & Time settings]
    /// <summary>
    /// One timer is shared by every stage, and what the elapsed time means depends on the current
    /// stage.
    /// </summary>
    private float _currentTransitionTimer = 0f;
    private float _targetTransitionDuration;
    #endregion

    [Header("Hearing Detection")]
    [SerializeField] private float _maxAudioDistanse = 25f;

    #region [MonoBehaviours]
    private void Awake()
    {
        // When no target is set, this picks the nearest collider on _targetLayers within
        // _maxSightDistance, measured to each collider's own transform.
        if (TargetCharacter == null)
        {
            var cols = Physics.OverlapSphere(transform.position, _maxSightDistance, _targetLayers);
            Transform nearest = null;
            float minDist = Mathf.Infinity;
            foreach (var col in cols)
            {
                float dist = Vector3.Distance(transform.position, col.transform.position);
                if (dist < minDist)
                {
                    minDist = dist;
                    nearest = col.transform;
                }
            }
            // If nothing is found, TargetCharacter stays null and SightDetection returns early
            // every frame, so the stage stays at Stage0.
            if (nearest != null)
                TargetCharacter = nearest;
            else
            {
                Debug.LogWarning("No target found within sight distance.");
            }
        }
    }
    private void Update()
    {
        // Sight runs first because the stage logic reads this frame's IsTargetInSight.
        SightDetection();
        UpdateDetectionStage();
    }
    #endregion
    #region [Methods]
    private void UpdateDetectionStage(DetectionStage newStage)
    {
        if (_dStage != newStage)
        {
            _dStage = newStage;
            OnDetectionStageChanged?.Invoke(_dStage);
            // Starting each new stage from zero lets its own delay be measured from the moment of
            // entry.
            _currentTransitionTimer = 0f; // Reset timer on state change
        }
    }
    private void SightDetection()
    {
        // Cleared first, so a missing target or one outside the cone or range counts as unseen
        // this frame.
        _isTargetInSight = false;
        if (TargetCharacter == null)
            return;
        Vector3 directionToTarget = (TargetCharacter.position - transform.position).normalized;
        float distanceToTarget = Vector3.Distance(TargetCharacter.position, transform.position);
        // For example, with an angle of 120, a target 70 degrees off forward is rejected however
        // close it is.
        if (Vector3.Angle(transform.forward, directionToTarget) < _fieldOfViewAngle / 2 && distanceToTarget <= _maxSightDistance)
        {
            // The ray starts 0.5 units above the pivot and stops at the target's distance. The
            // first thing it hits must be TargetCharacter itself, otherwise the target counts as
            // unseen.
            if (Physics.Raycast(transform.position + Vector3.up * 0.5f, directionToTarget, out RaycastHit hit, distanceToTarget, _obstacleLayers | _targetLayers))
            {
                if (hit.transform == TargetCharacter)
                {
                    IsTargetInSight = true;
                    LastKnownPosition = TargetCharacter.position;
                }
                else
                    IsTargetInSight = false;
            }
            else
                IsTargetInSight = false;
        }
    }
    private void UpdateDetectionStage()
    {
        // The timer grows before the checks, so a threshold is compared with time that includes
        // this frame.
        _currentTransitionTimer += Time.deltaTime;
        switch (_dStage)
        {
            case DetectionStage.Stage0:
                // Transition to Stage1 checks: _detectionDistance / Sight / 0.5 second delay
                if (IsTargetInSight && Vector3.Distance(TargetCharacter.position, transform.position) <= _detectionDistance)
                {
                    // For example, a target seen at 18 units against the default 20 becomes Stage1
                    // after 0.5 s of unbroken sight, because any unseen frame zeroes the timer.
                    if (_currentTransitionTimer >= 0.5f)
                    {
                        UpdateDetectionStage(DetectionStage.Stage1);
                        _currentTransitionTimer = 0f; // Reset timer after transition
                    }
                }
                else
                {
                    _currentTransitionTimer = 0f; // Reset timer if conditions not met
                }
                break;
            // Stage1 never resets the timer while waiting, so seen and unseen frames share one
            // count. Any in-range sighting once 1 s has passed moves to Stage2, and an unseen
            // frame after 3 s returns to Stage0.
            case DetectionStage.Stage1:
                if (IsTargetInSight && Vector3.Distance(TargetCharacter.position, transform.position) <= _detectionDistance)
                {
                    if (_currentTransitionTimer >= 1f)
                    {
                        UpdateDetectionStage(DetectionStage.Stage2);
                        _currentTransitionTimer = 0f; // Reset timer after transition
                    }
                }
                else
                {
                    if (_currentTransitionTimer >= 3f)
                    {
                        UpdateDetectionStage(DetectionStage.Stage0);
                        _currentTransitionTimer = 0f; // Reset timer after transition
                    }
                }
                break;
            // The closer recognition range is checked first and promotes with no delay.
            case DetectionStage.Stage2:
                // Transition to Stage3 checks: _recognitionDistance / Sight
                if (IsTargetInSight && Vector3.Distance(TargetCharacter.position, transform.position) <= _recognitionDistance)
                {
                    UpdateDetectionStage(DetectionStage.Stage3);
                    _currentTransitionTimer = 0f; // Reset timer after transition
                    return;
                }
                // Transition to Stage1 checks: 5 second delay
                if (_currentTransitionTimer >= 5f)
                {
                    UpdateDetectionStage(DetectionStage.Stage1);
                    _currentTransitionTimer = 0f; // Reset timer after transition
                }
                break;
            case DetectionStage.Stage3:
                // Transition to Stage2 checks: no sight or exceeding maxSightDistance / 3 second delay
                if (!IsTargetInSight || Vector3.Distance(TargetCharacter.position, transform.position) > _maxSightDistance)
                {
                    if (_currentTransitionTimer >= 3f)
                    {
                        UpdateDetectionStage(DetectionStage.Stage2);
                        _currentTransitionTimer = 0f; // Reset timer after transition
                    }
                }
                else
                {
                    _currentTransitionTimer = 0f; // Reset timer if target is still in sight
                }
                break;
        }
    }

    #endregion
}
