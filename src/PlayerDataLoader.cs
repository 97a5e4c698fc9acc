/// <summary>
/// JsonUtility target wrapping one player status object, returned by GetSingle for
/// DataManager.LoadSingle; both serialization callbacks are empty.
/// </summary>
[System.Serializable]
public class PlayerDataLoader : UnityEngine.ISerializationCallbackReceiver, ILoader<Data_Status_Player>
{
    public Data_Status_Player status;

    public Data_Status_Player GetSingle()
    {
        return status;
    }

    public void OnBeforeSerialize()
    {
        // 역직렬화할 경우엔 사용안함.
    }

    public void OnAfterDeserialize()
    {

    }
}
