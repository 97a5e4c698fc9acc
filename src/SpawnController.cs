/*
 * Start loads enemy data into a dictionary keyed by enemy name and builds one inactive prototype
 * per entry under an inactive root, giving each an EnemyController and Status_Enemy filled from
 * its data. Update then clones prototypes into the scene, and every clone is tracked so Despawn
 * and DespawnAll can remove it. Awake must create the root before Start builds prototypes, and
 * both paths must be set by then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnController : MonoBehaviour
{
    private Dictionary<string, EnemyData> _enemyDatas;
    private Dictionary<string, GameObject> _prototypes = new Dictionary<string, GameObject>();
    private readonly List<GameObject> _spawned = new List<GameObject>();
    [SerializeField] private string _enemyPrefabPath;
    public string EnemyPrefabPath { get => _enemyPrefabPath; set { _enemyPrefabPath = value; } }

    [SerializeField] private string _enemyDataPath;
    public string EnemyDataPath { get => _enemyDataPath; set { _enemyDataPath = value; } }
    [SerializeField] private LayerMask _spawnedTargetLayers;
    [SerializeField] private LayerMask _spawnedObstacleLayers;

    private Transform _prototypeRoot;
    private void Awake()
    {
        var go = new GameObject("EnemyPrototypes");
        // Children of an inactive object stay inactive, so prototypes never run their own updates.
        go.SetActive(false); // 프로토타입은 꺼두기
        _prototypeRoot = go.transform;
    }

    private void Start()
    {
        if (string.IsNullOrEmpty(EnemyPrefabPath) || string.IsNullOrEmpty(EnemyDataPath))
        {
            // Start throws if either path is null or empty, before any data is loaded.
            throw new ArgumentNullException("EnemyPrefabPath or EnemyDataPath is null or empty");
        }
        // Enemies sharing a name make the dictionary load throw.
        _enemyDatas = Manager.Data.LoadToDict<EnemyDataLoader, string, EnemyData>(EnemyDataPath, enemy => enemy.name);
        CreateEnemyPrototype();
    }

    private int monsterCount = 0;
    private void Update()
    {
        float radius = 2f;         // 원의 반지름 (2m)
        // All five spawns happen in the first Update; after that the counter stays at 5 and the
        // loop is skipped.
        while (monsterCount < 5)
        {
            // Angles step by 72 degrees; the first spawn is at (2, 0, 10) and the next at about
            // (0.62, 0, 11.9).
            float angle = monsterCount * Mathf.PI * 2f / 5; // 5명 균등 분배
            Vector3 spawnPos = new Vector3(
                Mathf.Cos(angle),
                0f,
                Mathf.Sin(angle)
            ) * radius + new Vector3(0, 0, 10);
            // (0,0,10)을 중심으로 반지름 2m 원 위에 배치
            SpawnFromProtoType("Test_Enemy_1", spawnPos);
            monsterCount++;
        }
    }

    private void CreateEnemyPrototype()
    {
        foreach (var data in _enemyDatas)
        {
            string key = data.Key;
            EnemyData enemyData = data.Value;
            // If the prefab has Poolable this instance comes from the pool manager rather than a
            // fresh clone.
            GameObject go = Manager.Resource.Instantiate(EnemyPrefabPath);
            go.name = $"{key}_Prototype";
            // Passing false keeps local values, so the prototype sits at the root's origin.
            go.transform.SetParent(_prototypeRoot, false);
            go.SetActive(false);

            // 몬스터에게 스스로 상태세팅의 책임을 줌
            EnemyController ec;
            if (!go.TryGetComponent(out ec)) // 몬스터는 항상 이동의 책임이 필요
            {
                ec = go.AddComponent<EnemyController>();
            }
            var status = go.GetComponent<Status_Enemy>();
            if (status == null)
            {
                status = go.AddComponent<Status_Enemy>();
            }
            // Status data is set before Init, so the controller sees the filled status.
            status.Data = enemyData.status;
            ec.Init(enemyData);
            _prototypes[key] = go;
        }
    }

    public GameObject SpawnFromProtoType(string key, Vector3 position, Quaternion? rotation = null)
    {
        // An unknown key logs and returns null; if "Test_Enemy_1" is not in the data, each of the
        // five Update spawns logs once.
        if (!_prototypes.TryGetValue(key, out var proto) || proto == null)
        {
            Debug.LogError("SpawnFromProtoType Failed! : " + key);
            return null;
        }

        // Without a parent the clone lands at the scene root, outside the inactive prototype root.
        GameObject go = Instantiate(proto, position, rotation ?? Quaternion.identity);
        go.name = key;
        // The clone copies the prototype's inactive state, so it must be switched on here.
        go.SetActive(true);
        _spawned.Add(go);
        return go;
    }

    public void Despawn(GameObject go)
    {
        if (go == null) return;
        _spawned.Remove(go);
        Destroy(go);
    }

    public void DespawnAll()
    {
        // Iterating backwards keeps indices valid while Despawn removes entries from the list.
        for (int i = _spawned.Count - 1; i >= 0; i--)
        {
            Despawn(_spawned[i]);
        }
        _spawned.Clear();
    }
}
