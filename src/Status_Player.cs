/*
 * Exposes a player's Data_Status_Player record through the Status properties, plus experience,
 * maximum experience and gold. Each getter reads the record on every access.
 */
using UnityEngine;

public class Status_Player : Status
{
    [SerializeField] private Data_Status_Player _data;
    public Data_Status_Player Data
    {
        get { return _data; }
        // A null assignment is ignored and the current record is kept, so every getter depends on
        // _data being set.
        set { if (value != null) { _data = value;} }
    }

    public override int Level { get { return _data.level; } }
    public override int Hp { get { return _data.hp; } }
    public override int MaxHp { get { return _data.maxHp; } }
    public override int Mp { get { return _data.mp; } }
    public override int MaxMp { get { return _data.maxMp; } }
    public override float Attack { get { return _data.attack; } }
    public override float Defense { get { return _data.defense; } }
    public override float MoveSpeed { get { return _data.moveSpeed; } }
    public override float AtkSpeed { get { return _data.atkSpeed; } }
    public float Exp { get { return _data.exp; } }
    public float MaxExp { get { return _data.maxExp; } }
    public int Gold { get { return _data.gold; } }
}
