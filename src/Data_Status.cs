/*
 * Serializable stat records: Data_Status holds level, current and maximum HP and MP, attack,
 * defense and speeds, and Data_Status_Player adds experience and gold.
 */
using UnityEngine;

[System.Serializable]
public class Data_Status
{
    public int level;
    public int hp;
    public int maxHp;
    public int mp;
    public int maxMp;
    public float attack;
    public float defense;
    public float moveSpeed;
    public float atkSpeed;
}

[System.Serializable]
public class Data_Status_Player : Data_Status
{
    public float exp;
    public float maxExp;
    public int gold;
}
