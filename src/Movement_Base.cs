/*
 * Abstract movement contract: set speed and destination, stop, and report speed and whether
 * moving. Subclasses override Awake, calling base, to fill the protected agent or rigidbody.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UIElements;

public abstract class Movement_Base : MonoBehaviour
{
    protected NavMeshAgent _agent;
    protected Rigidbody _rb;

    public abstract void SetSpeed(float speed);

    public abstract void SetDestination(Vector3 target);

    public abstract void Stop();

    public abstract float GetCurrentSpeed();

    public abstract bool IsMoving();

    #region 유니티 생명주기 부분
    protected virtual void Awake() { }
    #endregion
}
