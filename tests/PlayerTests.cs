/*
 * Drives the player that the scene spawns through the stick, the attack button and NavigateTo,
 * then reads back its Rigidbody, transform and Animator parameters. Stick offsets in pixels set a
 * speed along a curve, and the same value feeds the animator's speed and run parameters. Movement
 * follows the camera's frame and leaves the vertical velocity alone. Other tests pin the camera
 * offset, the weapon's trigger collider, the knight's attack flag, and AnimatorManager, which
 * writes animator parameters by enum name and skips a value it already wrote.
 */
using System;
using System.Collections.Generic;
using Animation;
using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
    static readonly Vector2 Stick = GameSceneFile.Stick;
    static Animator Anim => Player.GetComponent<Animator>();
    static float Speed => Player.GetComponent<Rigidbody>().linearVelocity.magnitude;

    [Fact]
    public void StartLoadsStatsAndEquipsInSockets()
    {
        Assert.Equal(1.2f, Anim.GetFloat("atk_speed"));
        Assert.Equal("WeaponSocket", GameObject.Find("Weapon").transform.parent.name);
        Assert.Equal("ShieldSocket", GameObject.Find("Shield").transform.parent.name);
    }

    [Theory]
    [InlineData(5, 0f, false)]
    [InlineData(30, 2f, false)]
    [InlineData(80, 6f, true)]
    [InlineData(100, 8f, true)]
    public void StickSetsSpeedAlongTheCurve(float pixels, float speed, bool run)
    {
        // The offsets of 5, 30, 80 and 100 pixels are 0.05, 0.3, 0.8 and 1 of full deflection. The
        // smallest gives no speed, and run switches on somewhere between 0.3 and 0.8.
        Drag(Stick, Stick + new Vector2(0, pixels), 3);
        Assert.Equal(speed, Speed, 3);
        Assert.Equal(speed, Anim.GetFloat("speed"), 3);
        Assert.Equal(run, Anim.GetBool("run"));
    }

    [Fact]
    public void StickMovesAndTurnsInTheCamerasFrameKeepingFall()
    {
        var body = Player.GetComponent<Rigidbody>();
        body.linearVelocity = new Vector3(0, -1, 0);
        Drag(Stick, Stick + new Vector2(100, 0), 60);
        Assert.True(Player.transform.position.x > 5);
        // A stick pushed right is expected to turn the player 90 degrees away from world forward.
        Assert.Equal(90f, Vector3.Angle(Vector3.forward, Player.transform.forward), 0);
        Assert.Equal(-1f, body.linearVelocity.y);
        Release();
        Engine.Step();
        // After release only the horizontal velocity is zeroed, and the -1 fall set before the
        // drag is kept.
        Assert.Equal(new Vector3(0, -1, 0), body.linearVelocity);
    }

    [Fact]
    public void DestroyedPlayerLeavesTheInput()
    {
        UnityEngine.Object.Destroy(Player);
        Engine.Step();
        // Once the player's handler is removed and nothing else is subscribed, the delegate is
        // expected to be null.
        Assert.Null(Manager.Input.MoveAction);
    }

    [Fact]
    public void StepUnderOneCentimetreIsHeldBack()
    {
        Player.transform.position = new Vector3(0.005f, 0, 0);
        Engine.Step();
        // An offset of 0.005 is under one centimetre and is held back to the origin, while 0.02 is
        // kept.
        Assert.Equal(Vector3.zero, Player.transform.position);
        Player.transform.position = new Vector3(0.02f, 0, 0);
        Engine.Step();
        Assert.Equal(new Vector3(0.02f, 0, 0), Player.transform.position);
    }

    [Fact]
    public void AttackPlaysOnceAndIgnoresPressesUntilEndAttack()
    {
        var attack = new List<bool>();
        Tap(GameSceneFile.AttackButton);
        for (int i = 0; i < 60; i++)
        {
            // Pressed after Hit cleared attack and before EndAttack.
            if (i == 25) Tap(GameSceneFile.AttackButton);
            attack.Add(Anim.GetBool("attack"));
            Engine.Step();
        }
        Assert.True(attack[0]);
        // The attack flag drops after 19 sampled frames, and the tap at i == 25 does not raise it
        // again; only the tap after the loop sets it once more.
        Assert.Equal(19, attack.IndexOf(false));
        Assert.DoesNotContain(true, attack.GetRange(19, 41));
        Assert.Contains("Knight Hit!", Log);
        Tap(GameSceneFile.AttackButton);
        Assert.True(Anim.GetBool("attack"));
    }

    [Fact]
    public void NavigateToWalksThereThenStickTakesOver()
    {
        var controller = Player.GetComponent<PlayerController>();
        controller.NavigateTo(new Vector3(3, 0, -4));
        Engine.Step(70);
        Assert.True(Vector3.Distance(new Vector3(3, 0, -4), Player.transform.position) <= 0.1f);
        // Arriving within 0.1 of the target leaves the NavMeshAgent stopped.
        Assert.True(Player.GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped);

        controller.NavigateTo(new Vector3(0, 0, 30));
        Engine.Step(5);
        // The stick takes over from a route still in progress toward (0, 0, 30).
        Drag(Stick, Stick + new Vector2(100, 0), 20);
        Assert.True(Player.transform.position.x > 4);
    }

    [Fact]
    public void CameraFollowsAtItsOffsetAndRigSitsOnTarget()
    {
        Player.transform.position = new Vector3(4, 0, 2);
        Engine.Step(2);
        Transform camera = Camera.main.transform;
        // With the player at (4, 0, 2) the camera sits at (4, 15, -5), an offset of (0, 15, -7),
        // and it looks at a point 1.2 above the player.
        Assert.Equal(new Vector3(4, 15, -5), camera.position);
        Assert.Equal(0f, Vector3.Angle(camera.forward, new Vector3(4, 1.2f, 2) - camera.position), 2);
        Assert.Equal(Player.transform.position, GameObject.Find("CameraRig").transform.position);
    }

    enum Param { speed, count, attack, jump }
    enum Missing { speed, fly }

    [Fact]
    public void AnimatorManagerSetsCachesSkipsAndRejects()
    {
        var animator = new GameObject("Model").AddComponent<Animator>();
        animator.AddParameter("speed", AnimatorControllerParameterType.Float);
        animator.AddParameter("count", AnimatorControllerParameterType.Int);
        animator.AddParameter("attack", AnimatorControllerParameterType.Bool);
        animator.AddParameter("jump", AnimatorControllerParameterType.Trigger);
        var manager = new AnimatorManager<Param>(animator);
        // A double is accepted for a float parameter and read back as 2.5f.
        manager.SetValue(Param.speed, 2.5);
        manager.SetValue(Param.count, 3);
        manager.SetValue(Param.attack, true);
        manager.SetValue(Param.jump, true);
        Assert.Equal(2.5f, animator.GetFloat("speed"));
        Assert.Equal(3, animator.GetInteger("count"));
        Assert.True(animator.GetBool("attack"));
        // A trigger parameter set to true reads back as true through GetBool.
        Assert.True(animator.GetBool("jump"));
        Assert.Equal(3, manager.GetValue(Param.count));

        animator.SetFloat("speed", 9);
        manager.SetValue(Param.speed, 2.5f);
        // The manager has already written 2.5 for speed, so the same value is skipped and the 9
        // written directly stays.
        Assert.Equal(9f, animator.GetFloat("speed"));

        // Constructing the manager with an enum that names a missing parameter does not throw; the
        // KeyNotFoundException comes only from SetValue.
        Assert.Throws<KeyNotFoundException>(() => new AnimatorManager<Missing>(animator).SetValue(Missing.fly, true));
    }

    [Fact]
    public void KnightRaisesAttackAtStartAndHitClearsIt()
    {
        var knight = GameObject.Find("Knight").GetComponent<Animator>();
        Assert.True(knight.GetBool("attack"));
        Engine.Step(20);
        // Within 20 frames, Hit clears the knight's attack flag.
        Assert.False(knight.GetBool("attack"));
    }

    [Fact]
    public void WeaponIsTriggerAndEnableColliderLogsAttackSpeed()
    {
        var weapon = GameObject.Find("Weapon");
        var collider = weapon.GetComponent<Collider>();
        Assert.True(collider.isTrigger);
        collider.enabled = false;
        weapon.GetComponent<AttackController>().EnableCollider();
        Assert.True(collider.enabled);
        // EnableCollider turns the collider back on and logs 1.2, the same attack speed the
        // animator reads as atk_speed.
        Assert.Contains("1.2", Log);
    }
}
