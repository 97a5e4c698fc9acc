/*
 * Tests the game's data, resource and pool managers through the Game fixture. Data loaders read
 * files by path and return the same object on a second load. Resource loads, instantiates under a
 * parent and destroys after a delay counted in engine steps. The pool keeps inactive instances
 * under per-prefab roots below "@Pool_Root", hands them out and takes them back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AssetTests : Game
{
    [Fact]
    public void DataLoadsPlayerAndEnemiesCachedByPath()
    {
        // The player's controller holds this very object, so a loaded asset is shared rather than
        // loaded again for each user.
        var stats = Manager.Data.LoadSingle<PlayerDataLoader, Data_Status_Player>("Data/PlayerData");
        Assert.Equal(4f, stats.moveSpeed);
        Assert.Same(stats, Player.GetComponent<PlayerController>().Status.Data);

        var enemies = Manager.Data.LoadToDict<EnemyDataLoader, string, EnemyData>("Data/EnemyData", e => e.name);
        Assert.Same(enemies, Manager.Data.LoadToDict<EnemyDataLoader, string, EnemyData>("Data/EnemyData", e => e.name));
        // "ground" matches ignoring case; "Flying" is no EnemyType.
        Assert.Equal(Define.EnemyType.Ground, enemies["Test_Enemy_1"].E_Type);
        Assert.Equal(Define.EnemyType.Unknown, enemies["Test_Enemy_2"].E_Type);
        Assert.Equal(3f, enemies["Test_Enemy_1"].status.moveSpeed);
    }

    [Fact]
    public void ResourcesLoadInstantiateAndDestroy()
    {
        Assert.Same(Manager.Resource.Load<GameObject>("Prefabs/Shield"), Manager.Resource.Load<GameObject>("Prefabs/Shield"));
        var shield = Manager.Resource.Instantiate("Prefabs/Shield", Player.transform);
        Assert.Equal("Shield", shield.name);
        Assert.Same(Player.transform, shield.transform.parent);

        // Time.deltaTime is 0.02 s, so four steps make 0.08 s, short of the 0.1 s delay, and two
        // more make 0.12 s, past it.
        Manager.Resource.Destroy(shield, 0.1f);
        Engine.Step(4);
        Assert.True(shield != null);
        Engine.Step(2);
        Assert.True(shield == null);
    }

    [Fact]
    public void ResourcesMissingPathLogsErrorAndReturnsNull()
    {
        // A path with no prefab gives null and an error line in the log, not an exception.
        Assert.Null(Manager.Resource.Instantiate("Prefabs/Missing"));
        Assert.Contains(Log, l => l.StartsWith("Error: ResourceManager Instantiate Failed!"));
    }

    [Fact]
    public void PoolablePrefabIsServedFromAPoolOfOne()
    {
        // The Poolable component marks the prefab, so Instantiate takes the coin from a pool
        // instead of building it fresh.
        Engine.RegisterPrefab("Prefabs/Coin", go => go.AddComponent<Poolable>());
        var coin = Manager.Resource.Instantiate("Prefabs/Coin", Player.transform);

        Assert.True(coin.activeSelf);
        Assert.Same(Player.transform, coin.transform.parent);
        Transform root = GameObject.Find("@Pool_Root").transform.Cast<Transform>().Single(t => t.name == "Coin_Root");
        // The pool's only instance was handed out, so its root is left empty.
        Assert.Equal(0, root.Cast<Transform>().Count());

        // Push puts the coin back under its root instead of destroying it; the step gives any
        // delayed destroy the chance to run.
        Manager.Pool.Push(coin);
        Engine.Step();
        Assert.True(coin != null);
        Assert.Same(root, coin.transform.parent);
    }

    [Fact]
    public void PoolKeepsPopsRefillsAndPushes()
    {
        Manager.Pool.CreatePool("Prefabs/Shield", 2);
        Transform root = GameObject.Find("Shield_Root").transform;
        Assert.Same(GameObject.Find("@Pool_Root").transform, root.parent);
        Assert.All(root.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));

        var first = Manager.Pool.Pop("Prefabs/Shield", Player.transform);
        Manager.Pool.Pop("Prefabs/Shield");
        Assert.True(first.activeSelf);
        Assert.Same(Player.transform, first.transform.parent);
        Assert.Equal(0, root.Cast<Transform>().Count());

        // The root is empty before this Pop, so the pool refills it and leaves four inactive
        // instances.
        Manager.Pool.Pop("Prefabs/Shield");
        Assert.Equal(4, root.Cast<Transform>().Count());

        Manager.Pool.Push(first);
        Assert.False(first.activeSelf);
        Assert.Equal(5, root.Cast<Transform>().Count());
    }

    [Fact]
    public void PoolDestroysWhatItCannotKeepAndClears()
    {
        // This object has no Poolable component, so Push destroys it instead of keeping it.
        var stray = new GameObject("Stray");
        Manager.Pool.Push(stray);
        Manager.Pool.CreatePool("Prefabs/Shield", 1);
        // Clear removes each pool's root but keeps "@Pool_Root" itself.
        Manager.Pool.Clear();
        Engine.Step();

        Assert.True(stray == null);
        Assert.Null(GameObject.Find("Shield_Root"));
        Assert.NotNull(GameObject.Find("@Pool_Root"));
    }
}
