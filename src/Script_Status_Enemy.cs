/*
 * An enemy stat asset that extends the base stats with scan and attack ranges and patrol and chase
 * speeds. It comes with Data_Status_Enemy, a serializable record holding the same enemy fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Enemy Status", menuName = "Content/Enemy Status Data")]
public class Script_Status_Enemy : Script_Status
{
    [Header("적 전용 스텟")]
    public float scanRange;
    public float atkRange;
    public float patrolSpeed;
    public float chaseSpeed;
}

[System.Serializable]
public class Data_Status_Enemy : Data_Status
{
    public float scanRange;
    public float atkRange;
    public float patrolSpeed;
    public float chaseSpeed;
}
