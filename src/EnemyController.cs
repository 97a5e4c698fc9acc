/*
 * Holds an enemy's movement and status components and runs one AI_State at a time. Awake caches
 * Movement_Base and Status_Enemy, so states built later can copy them in their constructors. Start
 * then enters Idle_State, and Update forwards every frame to the current state.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour
{
    private Movement_Base _movement;
    private Status _status;
    [SerializeField] private Define.EnemyType _type;
    private AI_State _currentState;

    public Movement_Base Movement { get { return _movement; } }
    public Status Status { get { return _status; } }
    public Define.EnemyType Type { get { return _type; } }
    public AI_State CurrentState
    {
        get => _currentState;
        // Assignment runs the old state's Exit before the new state's Enter, and assigning null
        // only exits the current state.
        set
        {
            if (_currentState != null)
                _currentState.Exit();   // 이전 상태 종료 처리

            _currentState = value;

            if (_currentState != null)
                _currentState.Enter();  // 새로운 상태 진입 처리
        }
    }

    private void Awake()
    {
        _movement = gameObject.GetComponent<Movement_Base>();
        _status = gameObject.GetComponent<Status_Enemy>();
    }

    private void Start()
    {
        CurrentState = new Idle_State(this);
    }

    public void Init(EnemyData data)
    {
        // Only E_Type is copied, and it overwrites the serialized _type.
        _type = data.E_Type;
    }

    private void Update()
    {
        // 현재 AI 상태에서 Update 호출
        if (CurrentState != null)
            CurrentState.Update();
    }
}
