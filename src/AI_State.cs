using UnityEngine;

public abstract class AI_State
{
    protected EnemyController _owner;
    protected Transform _transform;
    protected Movement_Base _movement;
    protected Status _status;

    /// <summary>
    /// Caches the owner's Movement and Status, so states must be built after the owner's Awake.
    /// </summary>
    public AI_State(EnemyController owner)
    {
        _owner = owner;
        _transform = owner.transform;
        _movement = owner.Movement;
        _status = owner.Status;
    }

    public virtual void Enter()
    {
        // 상태 진입 시 실행
    }

    public virtual void Update()
    {
        // 상태 진행 중 실행
    }

    public virtual void Exit()
    {
        // 상태 종료 시 실행
    }
}
