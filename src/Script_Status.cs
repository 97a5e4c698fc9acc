/*
 * A creatable asset holding base stat values: level, maximum HP and MP, attack, defense and the
 * move and attack speeds.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Status", menuName = "Content/Status Data")]
public class Script_Status : ScriptableObject
{
    [Header("기본 스텟")]
    public int level;
    public int maxHp;
    public int maxMp;
    public float attack;
    public float defense;
    public float moveSpeed;
    public float atkSpeed;
}
