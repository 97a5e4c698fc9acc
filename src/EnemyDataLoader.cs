/*
 * Types shaped for JsonUtility: the loader holds a group whose enemies list GetList returns. After
 * each EnemyData is read, its string type is turned into the enum field.
 */
using System.Collections.Generic;

[System.Serializable]
public class EnemyDataLoader : ILoader<EnemyData>
{
    public EnemyGroupData group;

    public List<EnemyData> GetList()
    {
        return group.enemies;
    }
}

[System.Serializable]
public class EnemyGroupData
{
    public string name;
    public string id;
    public List<EnemyData> enemies;
}

[System.Serializable]
public class EnemyData : UnityEngine.ISerializationCallbackReceiver
{
    public string name;
    public string id;
    public string type;
    public Data_Status_Enemy status;
    
    [System.NonSerialized]
    public Define.EnemyType E_Type;

    public void OnBeforeSerialize()
    {
        // 역직렬화할 경우엔 사용안함.
    }

    public void OnAfterDeserialize()
    {
        // Matching ignores case; a null, empty or unmatched string yields Unknown.
        if(System.Enum.TryParse(type, true, out Define.EnemyType parsedType))
        {
            E_Type = parsedType;
        }
        else
        {
            E_Type = Define.EnemyType.Unknown;
        }
    }
}
