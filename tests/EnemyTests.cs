/*
 * Tests enemy spawning, despawning, the enemy controller's state switching and ground movement in
 * the Game fixture. Enemies come from inactive prototypes built from the enemy data, and the
 * spawner lays them out around a point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Game
{
    static GameObject[] Enemies => Program.Enemies();
    /// <summary>
    /// FindFirstObjectByType returns the first active spawner, so the scene's own spawner is used.
    /// </summary>
    static SpawnController Spawner => UnityEngine.Object.FindFirstObjectByType<SpawnController>();

    [Fact]
    public void SpawnsFiveFromPrototypesBuiltFromData()
    {
        Assert.Equal(5, Enemies.Length);
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal("Test_Enemy_1", Enemies[i].name);
            // The five enemies sit 2 units from (0, 0, 10), 72 degrees apart. Atan2 gives -180 to
            // 180 degrees, so adding 360 and taking the remainder turns, for example, -144 into
            // 216, which is 3 × 72.
            Vector3 offset = Enemies[i].transform.position - new Vector3(0, 0, 10);
            Assert.Equal(2f, offset.magnitude, 3);
            Assert.Equal(i * 72f, (MathF.Atan2(offset.z, offset.x) * 180 / MathF.PI + 360) % 360, 1);
        }
        var enemy = Enemies[0].GetComponent<EnemyController>();
        Assert.Equal(Define.EnemyType.Ground, enemy.Type);
        Assert.Equal(3f, enemy.Status.MoveSpeed);
        // There is one inactive prototype per data entry, even though only the first entry is
        // spawned.
        var prototypes = Engine.Live().Where(g => g.name.EndsWith("_Prototype")).ToArray();
        Assert.Equal(new[] { "Test_Enemy_1_Prototype", "Test_Enemy_2_Prototype" }, prototypes.Select(g => g.name));
        Assert.All(prototypes, g => Assert.False(g.activeInHierarchy));
    }

    [Fact]
    public void SpawnFailsForUnknownKeyOrMissingPath()
    {
        Assert.Null(Spawner.SpawnFromProtoType("Nobody", Vector3.zero));
        Assert.Contains("Error: SpawnFromProtoType Failed! : Nobody", Log);

        // A second spawner with a prefab path fails during its setup step, and the
        // ArgumentNullException shows up only as a logged line.
        new GameObject("Spawner").AddComponent<SpawnController>().EnemyPrefabPath = "Prefabs/Enemy";
        Engine.Step();
        Assert.Contains(Log, l => l.StartsWith("Exception: System.ArgumentNullException"));
    }

    [Fact]
    public void DespawnAndDespawnAllRemoveSpawned()
    {
        GameObject first = Enemies[0];
        // A despawned enemy is gone after the next step, and the list of enemies shrinks by one.
        Spawner.Despawn(first);
        Engine.Step();
        Assert.True(first == null);
        Assert.Equal(4, Enemies.Length);

        Spawner.DespawnAll();
        Engine.Step();
        Assert.Empty(Enemies);
    }

    /// <summary>
    /// Records each state call by name so the test can check the order of Enter, Update and Exit.
    /// </summary>
    class Probe : AI_State
    {
        readonly string _name;
        readonly List<string> _calls;
        public Probe(EnemyController owner, string name, List<string> calls) : base(owner) { _name = name; _calls = calls; }
        public override void Enter() => _calls.Add(_name + ".Enter");
        public override void Update() => _calls.Add(_name + ".Update");
        public override void Exit() => _calls.Add(_name + ".Exit");
    }

    [Fact]
    public void EnemyControllerStartsIdleAndRunsItsState()
    {
        var enemy = Enemies[0].GetComponent<EnemyController>();
        Assert.IsType<Idle_State>(enemy.CurrentState);
        Assert.IsType<Movement_Ground>(enemy.Movement);
        Assert.IsType<Status_Enemy>(enemy.Status);

        var calls = new List<string>();
        // Assigning a state calls its Enter at once. Each step runs Update, and the next
        // assignment calls Exit before the new Enter.
        enemy.CurrentState = new Probe(enemy, "A", calls);
        Engine.Step();
        enemy.CurrentState = new Probe(enemy, "B", calls);
        Assert.Equal(new[] { "A.Enter", "A.Update", "A.Exit", "B.Enter" }, calls);
    }

    [Fact]
    public void GroundMovementWalksThereAndStopsOnArrival()
    {
        var movement = Enemies[0].GetComponent<Movement_Ground>();
        // From (2, 0, 10) to (2, 0, 4) is 6 units. At 5 × 0.02 = 0.1 a step, that takes 60 steps,
        // and the agent slows on the last one so as to land exactly, leaving the 70 steps a
        // margin.
        movement.SetSpeed(5);
        movement.SetDestination(new Vector3(2, 0, 4));
        Engine.Step();
        Assert.True(movement.IsMoving());
        Assert.Equal(5f, movement.GetCurrentSpeed(), 3);

        Engine.Step(70);
        Assert.Equal(new Vector3(2, 0, 4), Enemies[0].transform.position);
        Assert.False(movement.IsMoving());
        Assert.True(Enemies[0].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);
        Assert.Equal(0f, movement.GetCurrentSpeed());
    }
}
