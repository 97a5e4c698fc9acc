/*
 * A read-only stat contract on a component, so callers such as EnemyController and
 * AttackController read stats without knowing the player or enemy data types.
 */
using UnityEngine;

public abstract class Status : MonoBehaviour
{
    public abstract int Level { get; }
    public abstract int Hp {  get; }
    public abstract int MaxHp { get; }
    public abstract int Mp { get; }
    public abstract int MaxMp { get; }
    public abstract float Attack { get; }
    public abstract float Defense { get; }
    public abstract float MoveSpeed { get; }
    public abstract float AtkSpeed { get; }
}
