using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UIElements;

public class Movement_Ground : Movement_Base
{
    #region 유니티 생명주기 부분
    /// <summary>
    /// NavMeshAgent implementation of the movement contract. A missing agent is logged once and
    /// then every method does nothing or returns zero or false; path operations also skip agents
    /// that are off the NavMesh. Update stops the agent on arrival, so IsMoving turns false by
    /// itself.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        _agent = GetComponent<NavMeshAgent>();
        if (_agent == null)
        {
            Debug.LogError("GroundMovement requires a NavMeshAgent component on the same GameObject!");
        }
    }

    private void Update()
    {
        // _agent.remainingDistance는 _agent.destination 까지의 남은 거리라고 보면 됨
        // 조건 설명 : 이동 중이고, 경로 계산이 끝나고, 남은 거리가 정지 거리 이하이면 멈추는 조건
        if (_agent != null && _agent.isOnNavMesh && !_agent.isStopped && !_agent.pathPending && _agent.hasPath && _agent.remainingDistance <= _agent.stoppingDistance)
        {
            // Stop sets isStopped, which the condition checks, so this fires once per arrival.
            Stop();
        }
    }
    #endregion

    #region Movement 부분
    public override void SetSpeed(float speed)
    {
        if (_agent != null)
        {
            _agent.speed = speed;
        }
    }

    public override void SetDestination(Vector3 target)
    {
        if (_agent != null && _agent.isOnNavMesh)
        {
            // Clearing isStopped first is needed because Stop leaves the agent halted across later
            // destinations.
            _agent.isStopped = false;
            _agent.SetDestination(target);
        }
    }

    public override void Stop()
    {
        if (_agent != null && _agent.isOnNavMesh)
        {
            _agent.isStopped = true;
        }
    }

    public override float GetCurrentSpeed()
    {
        // Unlike the other members this does not require the agent to be on the NavMesh.
        return _agent != null ? _agent.velocity.magnitude : 0f;
    }

    public override bool IsMoving()
    {
        if (_agent == null || !_agent.isOnNavMesh)
        {
            return false;
        }

        // With 0.3 remaining and a stopping distance of 0.5 this returns false.
        return !_agent.isStopped && _agent.hasPath && _agent.remainingDistance > _agent.stoppingDistance;
    }
    #endregion
}
