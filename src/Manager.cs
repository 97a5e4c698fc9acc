/*
 * A lazily created singleton on an "@Manager" GameObject that survives scene loads. The first use
 * of any static accessor creates it, builds the four sub-managers and initialises input and
 * pooling. Unity's Update drives the input manager, and OnDestroy and OnApplicationQuit both call
 * Clear.
 */
using UnityEngine;

public class Manager : MonoBehaviour, IManager
{
    private static Manager s_instance;
    private static Manager Instance
    {
        get
        {
            // The object is looked up by name first, so an "@Manager" placed in the scene is
            // reused instead of duplicated.
            if(s_instance == null)
            {
                GameObject go = GameObject.Find("@Manager");
                if (go == null)
                {
                    go = new GameObject() { name = "@Manager" };
                    go.AddComponent<Manager>();
                }
                s_instance = go.GetComponent<Manager>();
                DontDestroyOnLoad(go);
                s_instance.Init();
            }
            return s_instance;
        }
    }
    
    private InputManager _input;
    public static InputManager Input { get { return Instance._input; } }

    private DataManager _data;
    public static DataManager Data { get { return Instance._data; } }

    private PoolManager _pool;
    public static PoolManager Pool { get { return Instance._pool; } }

    private ResourceManager _resource;
    public static ResourceManager Resource { get { return Instance._resource; } }

    void Init()
    {
        // s_instance is set before Init is called, so it and this refer to the same object here.
        s_instance._input = new InputManager();
        s_instance._data = new DataManager();
        s_instance._pool = new PoolManager();
        s_instance._resource = new ResourceManager();

        // Only input and pool get Init: input builds its actions and pool its persistent root.
        _input.Init();

        _pool.Init();
    }

    private void Update()
    {
        _input.OnUpdate();
    }

    private void OnDestroy()
    {
        Clear();
    }

    private void OnApplicationQuit()
    {
        Clear();
    }

    /// <summary>
    /// Clear goes through the static accessors; input is cleared first, which drops every event
    /// subscriber.
    /// </summary>
    public static void Clear()
    {
        Input.Clear();
        Resource.Clear();
        Pool.Clear();
        Data.Clear();
    }
}
