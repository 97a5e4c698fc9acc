using Animation;
using System;
using System.Collections;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Moves by rigidbody velocity under joystick input, or by NavMeshAgent path in AI mode; the agent
/// never moves the transform itself, it only plans the path.
/// </summary>
public class PlayerController : MonoBehaviour
{
    enum AnimatorParam
    {
        speed,
        atk_speed,
        attack,
        run
    }
    public enum ControlMode
    {
        Player,
        AI
    }
    private enum PlayerBehavior
    {
        Idle,
        Move,
        Attack,
        Die
    }

    private AnimatorManager<AnimatorParam> _mAnimator;

    // Navigation
    private NavMeshAgent _agent;
    private Rigidbody _rigidbody;
    public Status_Player Status { get { return _status; } private set { _status = value; } }
    private Status_Player _status;

    // 조이스틱
    private Vector2 _screenPos;

    // This is used for smooth (SmoothDamp) movement if you need it.
    private Vector3 _currentVelocity;
    private Vector3 _velocitySmoothDampRef;

    // Walls, etc. can catch a player in the 'wrong' place,
    // but the player has no idea why the controller stopped
    // while input is still happening. There's no reason the
    // player should feel their movement was interrupted when
    // they are walking against a wall, and there's definitely
    // nowhere we'd need to teleport the player to.
    //
    // This is not perfect, but it at least protects against
    // teleporting the player in any way.
    private Vector3 _lastStablePosition;

    // 무기 소켓
    [SerializeField] private Transform _weaponSocket;
    [SerializeField] private Transform _shieldSocket;

    // STATE Variables
    private ControlMode _controlMode = ControlMode.Player;

    // FSM
    private PlayerBehavior _behavior;
    /// <summary>
    /// Setting the state also pushes the matching animator parameter, so assign it instead of
    /// writing _behavior directly.
    /// </summary>
    private PlayerBehavior Behavior
    {
        get { return _behavior; }
        set
        {
            _behavior = value;
            switch (_behavior)
            {
                case PlayerBehavior.Idle:
                case PlayerBehavior.Die:
                    _mAnimator.SetValue(AnimatorParam.speed, 0);
                    break;
                case PlayerBehavior.Move:
                    _mAnimator.SetValue(AnimatorParam.attack, false);
                    break;
                case PlayerBehavior.Attack:
                    _mAnimator.SetValue(AnimatorParam.attack, true);
                    break;
            }
        }
    }
    private void Awake()
    {
        _mAnimator = new AnimatorManager<AnimatorParam>(GetComponent<Animator>());
        _agent = gameObject.GetComponent<NavMeshAgent>();
        _rigidbody = gameObject.GetComponent<Rigidbody>();
        _status = gameObject.GetOrAddComponent<Status_Player>();
        _currentVelocity = Vector3.zero;
        if (_agent != null)
        {
            // Rotation is turned by hand toward desiredVelocity or the stick direction, so the
            // agent must not rotate the transform itself.
            _agent.updateRotation = false;
        }
    }

    private void Start()
    {
        // status 초기화
        _status.Data = Manager.Data.LoadSingle<PlayerDataLoader, Data_Status_Player>("Data/PlayerData");
        // 애니메이터 컴포넌트 초기화
        SetAnimator();
        if (_agent != null)
        {
            // The agent only plans; the rigidbody owns the position, and LateUpdate copies it back
            // into nextPosition.
            _agent.updatePosition = false;
            _agent.updateRotation = false;
        }
        EquipWeapon(_weaponSocket, "Prefabs/Weapon");
        EquipWeapon(_shieldSocket, "Prefabs/Shield");
        // Runs after the status data is loaded because the handlers read MoveSpeed.
        SubmitAction();
        // 마지막 안정 위치 초기화
        _lastStablePosition = transform.position;
    }

    private void SubmitAction()
    {
        // Removing before adding keeps the handler from being attached twice if this runs again.
        Manager.Input.MoveAction -= OnMove;
        Manager.Input.MoveAction += OnMove;
        if (Manager.Input.Buttons != null)
        {
            Manager.Input.Buttons.OnAttackButtonClicked -= OnAttack;
            Manager.Input.Buttons.OnAttackButtonClicked += OnAttack;
            Manager.Input.Buttons.OnSkillButtonClicked -= OnSkill;
            Manager.Input.Buttons.OnSkillButtonClicked += OnSkill;
        }
        else
        {
            // The buttons object may register with the input manager later than this Start, so
            // subscription is retried each frame until it exists.
            StartCoroutine(WaitForButtonsAndSubscribe());
        }
    }

    private IEnumerator WaitForButtonsAndSubscribe()
    {
        while (Manager.Input.Buttons == null)
        {
            yield return null;
        }

        Manager.Input.Buttons.OnAttackButtonClicked -= OnAttack;
        Manager.Input.Buttons.OnAttackButtonClicked += OnAttack;
        Manager.Input.Buttons.OnSkillButtonClicked -= OnSkill;
        Manager.Input.Buttons.OnSkillButtonClicked += OnSkill;
        Debug.Log("버튼 이벤트 등록 완료");
    }

    private void SetAnimator()
    {
        if (_status != null)
        {
            _mAnimator.SetValue(AnimatorParam.atk_speed, _status.AtkSpeed);
        }
    }

    private void Update()
    {
        if(_controlMode == ControlMode.AI)
        {
            // Waits for a computed path; without one, remainingDistance is not meaningful yet.
            if (_agent.pathPending) return;
            if (!_agent.hasPath) return;

            // The agent only plans, so the body takes its desired velocity, which also replaces any
            // leftover joystick momentum.
            _rigidbody.linearVelocity = _agent.desiredVelocity;
            // 타겟 방향 바라보기
            if (_agent.desiredVelocity.sqrMagnitude > 0.1f)
            {
                Quaternion targetRotation = Quaternion.LookRotation(_agent.desiredVelocity.normalized);
                transform.rotation = Quaternion.Slerp(
                    transform.rotation,
                    targetRotation,
                    Time.deltaTime * _rotationSpeed
                );
            }
            // 도착했으면 종료
            if (_agent.remainingDistance <= _agent.stoppingDistance)
            {
                _rigidbody.linearVelocity = Vector3.zero;
                SetControlMode(ControlMode.Player);
                return;
            }
        }
    }

    private void LateUpdate()
    {
        // Keeps the agent's simulated position in step with the rigidbody; skipped while the agent
        // is disabled.
        if (_agent.enabled)
        {
            _agent.nextPosition = _rigidbody.position;
        }

        if (_controlMode == ControlMode.Player && !_isAttack)
        {
            float horizontalDistance = Vector3.Distance(
                transform.position,
                _lastStablePosition
            );
            // 이동 방향으로 0.01f 만큼 가지 못했으면 멈춤으로 판단함
            if (horizontalDistance > 0f && horizontalDistance < 0.01f)
            {
                transform.position = _lastStablePosition;
            }
            else
            {
                _lastStablePosition = transform.position;
            }
        }
    }

    /// <summary>
    /// 플레이어 조작 모드 변경
    /// </summary>
    /// <param name="mode"></param>
    public void SetControlMode(ControlMode mode)
    {
        _controlMode = mode;

        // isStopped may only be set while the agent is on a NavMesh.
        if (mode == ControlMode.Player && _agent != null && _agent.isOnNavMesh)
        {
            _agent.isStopped = true;
        }
    }

    private void OnInput(Define.InputEvent evt)
    {
        switch (evt)
        {
            case Define.InputEvent.Down:
                break;
            case Define.InputEvent.Up:
                break;
            case Define.InputEvent.Press:
                break;
            case Define.InputEvent.Click:
                break;
        }
    }

    public void NavigateTo(Vector3 target)
    {
        // 플레이어 조작 비활성화
        SetControlMode(ControlMode.AI);

        // 자동 이동 활성화
        if (_agent != null)
        {
            _agent.isStopped = false;
            _agent.SetDestination(target);
            // 자동 이동에 사용할 속도로 변경
            _agent.speed = _status.MoveSpeed;
        }
    }

    // 스틱이 왼쪽위를 가리킨다면 카메라의 앞은 오른쪽 아래를 가리키게됨 
    // 그래서 카메라의 방향을 캐릭터의 방향으로 바꿔줘야한다 카메라는 계속 캐릭터 바라보게함
    // NavMesh하고 Rigidbody 따로사용했더니 꺼질때 깜빡임 NavMesh로 충돌감지도되서 그럼
    private float _runTriggerRatio = 0.6f;

    [SerializeField]
    private float _rotationSpeed = 10f;
    private void OnMove(Vector2 direction)
    {
        // The input manager sends a zero vector every frame while a joystick exists, so only a
        // moved stick cancels automatic navigation.
        if (_controlMode == ControlMode.AI && direction == Vector2.zero) return;
        SetControlMode(ControlMode.Player);

        float rawMagnitude = direction.magnitude;
        bool isRunning = rawMagnitude > _runTriggerRatio;
        float moveSpeed = 0f;
        // Below 0.1 counts as idle. Up to the run ratio, speed rises linearly to MoveSpeed; above
        // it, speed rises to twice MoveSpeed. With ratio 0.6 and MoveSpeed 4: magnitude 0.3 gives
        // 2, 0.8 gives 6, and 1.0 gives 8.
        if (rawMagnitude < 0.1f)    // Idle
        {
            moveSpeed = 0f;
        }
        else if (rawMagnitude <= _runTriggerRatio)
        {
            moveSpeed = Mathf.Lerp(0f, _status.MoveSpeed, rawMagnitude / _runTriggerRatio);
        }
        else
        {
            float t = (rawMagnitude - _runTriggerRatio) / (1f - _runTriggerRatio);
            moveSpeed = Mathf.Lerp(_status.MoveSpeed, _status.MoveSpeed * 2f, t);
        }

        _agent.speed = moveSpeed;

        _mAnimator.SetValue(AnimatorParam.run, isRunning);
        _mAnimator.SetValue(AnimatorParam.speed, moveSpeed);

        if (rawMagnitude < 0.1f)
        {
            _rigidbody.linearVelocity = new Vector3(0f, _rigidbody.linearVelocity.y, 0f);
            return;
        }

        Vector3 forward = Camera.main.transform.forward;
        Vector3 right = Camera.main.transform.right;
        // Camera axes are flattened onto the ground, so a tilted camera does not push the player
        // up or down or slow it.
        forward.y = 0;
        right.y = 0;
        forward.Normalize();
        right.Normalize();

        Vector3 moveDir = (forward * direction.y + right * direction.x).normalized;
        if (moveDir != Vector3.zero)
        {
            Quaternion lookRotation = Quaternion.LookRotation(moveDir);
            transform.rotation = Quaternion.Slerp(
                transform.rotation,
                lookRotation,
                _rotationSpeed * Time.deltaTime
            );
        }
        // Moves along the current facing, not moveDir, so the player curves while the turn catches
        // up; the vertical velocity is kept for gravity.
        Vector3 velocity = transform.forward * moveSpeed;
        velocity.y = _rigidbody.linearVelocity.y;
        _rigidbody.linearVelocity = velocity;
    }

    // 무기 장착 함수
    private void EquipWeapon(Transform socket, string path)
    {
        // Instantiate returns null when the prefab is missing, and the next line then throws.
        GameObject weapon = Manager.Resource.Instantiate(path, socket);
        weapon.transform.SetParent(socket);
        weapon.transform.localPosition = Vector3.zero;
        weapon.transform.localRotation = Quaternion.identity;
        weapon.transform.localScale = Vector3.one;
    }

    private void OnAttack()
    {
        // Only one attack at a time; further presses are ignored until EndAttack clears the flag.
        if (!_isAttack)
        {
            _isAttack = true;
            Behavior = PlayerBehavior.Attack;
        }
    }

    private void OnSkill(int index)
    {

    }

    private void OnDestroy()
    {
        Manager.Input.MoveAction -= OnMove;
        if (Manager.Input.Buttons != null)
        {
            Manager.Input.Buttons.OnAttackButtonClicked -= OnAttack;
            Manager.Input.Buttons.OnSkillButtonClicked -= OnSkill;
        }
    }

    //======== 애니메이션 함수 시작 ========//
    //디버그 확인용
    private bool _isAttack = false;

    public void Hit()
    {
        _mAnimator.SetValue(AnimatorParam.attack, false);
        Debug.Log("Knight Hit!");
    }

    public void FootR() { }

    public void FootL() { }

    public void EnableCollider() { }

    public void DisableCollider() { }

    // 애니메이션 Hit이벤트 끝날 때 호출
    // 공격을 끝낼 경우 _isAttack 를 false로 바꿔요
    public void EndAttack()
    {
        if (_isAttack)
        {
            // 있던 입력 없애기 
            _isAttack = false;
            _mAnimator.SetValue(AnimatorParam.attack, _isAttack);
            Behavior = PlayerBehavior.Idle;
        }
    }
    //======== 애니메이션 함수 끝 ========//
}
