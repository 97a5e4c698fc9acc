/*
 * Tests the line of sight and the timed detection stages of the first spawned enemy's
 * DetectionSystem. Each test moves the player and steps the engine, and the stage-change event
 * records every new stage with the frame it happened on, so the times between stages can be
 * checked in frames of 0.02 s.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Stage = DetectionSystem.DetectionStage;

public class DetectionTests : Game
{
    // Enemy 0 stands at (2, 0, 10) facing +z; the wall at (6, 0, 16) has radius 1.5.
    readonly DetectionSystem _detection;
    readonly List<(Stage stage, int frame)> _changes = new List<(Stage, int)>();

    public DetectionTests()
    {
        _detection = Program.Enemies()[0].GetComponent<DetectionSystem>();
        _detection.OnDetectionStageChanged += s => _changes.Add((s, Engine.Frame));
    }

    /// <summary>
    /// The step lets the detection system see the new position before the test asserts on it.
    /// </summary>
    static void PlacePlayer(float x, float z)
    {
        Player.transform.position = new Vector3(x, 0, z);
        Engine.Step();
    }

    [Fact]
    public void StagesRiseInSightAndFallOutOfIt()
    {
        Assert.Same(Player.transform, _detection.TargetCharacter);
        int start = Engine.Frame;
        PlacePlayer(2, 22);
        Engine.Step(100);
        int hidden = Engine.Frame;
        PlacePlayer(2, 0);
        Engine.Step(600);

        // 0.5 s seen within 20, then 1 s, then at once within 15; out of sight 3 s, 5 s, then 3 s.
        var expected = new[] { (Stage.Stage1, 25), (Stage.Stage2, 50), (Stage.Stage3, 1), (Stage.Stage2, 150), (Stage.Stage1, 250), (Stage.Stage0, 150) };
        Assert.Equal(expected.Length, _changes.Count);
        for (int i = 0; i < expected.Length; i++)
        {
            // Gaps are counted from the test's start for the first change, from the move out of
            // sight for the fourth, and from the previous change otherwise. At 0.02 s a frame, 25
            // frames is 0.5 s and 150 is 3 s. The extra frame allowed covers the step inside
            // PlacePlayer.
            int since = i == 0 ? start : i == 3 ? hidden : _changes[i - 1].frame;
            Assert.Equal(expected[i].Item1, _changes[i].stage);
            Assert.InRange(_changes[i].frame - since, expected[i].Item2, expected[i].Item2 + 1);
        }
    }

    [Fact]
    public void SightNeedsConeRangeAndAClearRay()
    {
        // (2, 25) is 15 straight ahead. (12, 10) is square to the side, outside the cone. (2, 55)
        // is 45 away, beyond range. For (10, 22), the ray (8, 12) runs through the wall's centre
        // (6, 16), because the wall's offset (4, 6) is half of it.
        PlacePlayer(2, 25);
        Assert.True(_detection.IsTargetInSight);
        PlacePlayer(12, 10);
        Assert.False(_detection.IsTargetInSight);
        PlacePlayer(2, 55);
        Assert.False(_detection.IsTargetInSight);
        PlacePlayer(10, 22);
        Assert.False(_detection.IsTargetInSight);
    }

    [Fact]
    public void SeenBeyondDetectionDistanceStaysAtStageZero()
    {
        // 25 away is in sight but past the 20 within which stages start to rise.
        PlacePlayer(2, 35);
        Engine.Step(100);
        Assert.True(_detection.IsTargetInSight);
        Assert.Equal(Stage.Stage0, _detection.DStage);
    }

    [Fact]
    public void NoTargetWithinSightDistance()
    {
        // With the player 110 away, a freshly spawned enemy finds no target, logs a warning and
        // stays at stage 0.
        Player.transform.position = new Vector3(0, 0, -100);
        var enemy = Manager.Resource.Instantiate("Prefabs/Enemy");
        Engine.Step(30);

        Assert.Null(enemy.GetComponent<DetectionSystem>().TargetCharacter);
        Assert.Contains("Warning: No target found within sight distance.", Log);
        Assert.Equal(Stage.Stage0, enemy.GetComponent<DetectionSystem>().DStage);
    }
}
