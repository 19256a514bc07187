/*
 * Loads the arena scene and checks parts that need no fight: how each enemy is dressed, how the
 * camera follows and shakes, and how many bodies and pickups are kept. It also checks how long
 * particles last, how spinners turn and which bones the legs clip drives. Each test runs the frame
 * loop for a set time, then reads scene objects or their serialized fields.
 */
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

public class PartsTests : Game
{
    [Fact]
    public void EachEnemyShowsOneGunTwoHeadPiecesAndBodyColoursInTheirSlots()
    {
        Load(1);
        Engine.Run(0.1f);
        foreach (var enemy in All<Enemy>())
        {
            var parts = All<MeshRenderer>().Where(r => r.transform.parent == enemy.transform).ToList();
            // Only renderers parented directly to the enemy count. Each is known by the first word
            // of its name, so a numbered copy still counts under its slot name.
            var shown = parts.Select(r => r.name.Split(' ')[0]).ToList();
            Assert.Single(shown, "Gun");
            Assert.Equal(2, shown.Count(n => n == "Hair" || n == "Beard" || n == "Hat" || n == "Glasses"));
            Assert.Equal(new[] { "Skin", "Shirt", "Pants", "Body", "Body", "Boots" }, parts.Single(r => r.name == "Body").materials.Select(m => m.name.Split(' ')[0]));
        }
    }

    [Fact]
    public void CameraFollowsThePlayerAndShakesAroundItsRestPoint()
    {
        Load(1);
        Engine.Run(0.2f);
        Assert.Equal(PlayerController.Instance.transform.position, Camera.main.transform.parent.position);

        var follower = CameraFollower.Instance.transform;
        var rest = follower.localPosition;
        PlayerController.Instance.transform.position += new Vector3(3, 0, 0);
        CameraFollower.Instance.StartShake(0.5f, 1, new AnimationCurve(new Keyframe(0, 1)));
        Engine.Run(0.1f);
        // After 0.1 s of shaking, the follower sits more than 0.001 and at most 1 unit away from
        // its rest offset.
        Assert.InRange(Vector3.Distance(follower.localPosition, rest), 0.001f, 1);
        Engine.Run(0.5f);
        // By 0.6 s the shake has ended, and the follower is back at its rest offset from the
        // player's new position, 3 units east.
        Assert.Equal(PlayerController.Instance.transform.position + rest, follower.position);
    }

    [Fact]
    public void BodyManagerDestroysTheOldestBodyOrPickupPastItsCap()
    {
        Load(1);
        Engine.Run(0.1f);
        var bodies = Enumerable.Range(0, 4).Select(i => new GameObject("Body")).ToList();
        var pickups = Enumerable.Range(0, 4).Select(i => new GameObject("Pickup")).ToList();
        bodies.ForEach(BodyManager.Instance.AddBody);
        pickups.ForEach(BodyManager.Instance.AddPickup);
        Engine.Frame();
        // Only the first of each four added is destroyed after one frame, so the oldest entry goes
        // first. Destroyed objects compare equal to null.
        Assert.Equal(new[] { true, false, false, false }, bodies.Select(b => b == null));
        Assert.Equal(new[] { true, false, false, false }, pickups.Select(p => p == null));
    }

    [Fact]
    public void ParticlesAppearWhereAskedAndGoAfterTheirTime()
    {
        Load(1);
        ParticleManager.Instance.SpawnWall(new Vector3(1, 0, 2));
        Engine.Run(0.4f);
        var effect = All<Transform>().Single(t => t.name == "Wall Hit(Clone)");
        Assert.Equal(new Vector3(1, 0, 2), effect.position);
        Engine.Run(0.2f);
        Assert.True(effect == null);
    }

    [Fact]
    public void SpinnersTurnAtTheirSpeedAboutTheirAxis()
    {
        Load(1);
        var treasure = All<PickupSpinner>().Single(s => s.name == "Treasure").transform;
        float before = treasure.rotation.eulerAngles.y;
        var prefab = Engine.Prefab(new GameObject("Spinner"));
        var spinner = prefab.AddComponent<Spinner>();
        SetField(spinner, "spinningSpeed", 90f);
        SetField(spinner, "axis", new Vector3(1, 0, 0));
        var spun = Object.Instantiate(prefab).transform;
        Engine.Run(0.5f);
        // Both turn 45 degrees in 0.5 s, which is 90 degrees a second, within a tolerance of 1
        // degree.
        Assert.Equal(before + 45, treasure.rotation.eulerAngles.y, 1f);
        Assert.Equal(45, spun.rotation.eulerAngles.x, 1f);
    }

    [Fact]
    public void AnimationSetupLimitsTheLegsClipToTheLegs()
    {
        Load(1);
        Engine.Run(0.1f);
        var setup = All<AnimationSetup>().Single();
        Assert.Equal(new[] { setup.lLeg, setup.rLeg }, setup.anim["legs_walk"].mixingTransforms);
    }
}
