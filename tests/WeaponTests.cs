/*
 * Arms the player in the arena and checks what attacks and pickups leave behind: blood, wall hits,
 * sounds, a thrown and returning pistol, lost enemy health and gained ammo or health. Results are
 * read from scene objects and from the stub's console lines, sometimes only from text printed
 * after a marked moment.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStub;
using Xunit;

public class WeaponTests : Game
{
    /// <summary>Before GO!: the player, facing east, armed with weapon id, and enemy 1 placed east of it.</summary>
    static PlayerController Armed(int id, float enemyDistance)
    {
        Load(1);
        Engine.Run(0.2f);
        var player = PlayerController.Instance;
        // Pickup must report true, or the weapon was not taken. The first weapon item with the
        // given id is used.
        Assert.True(player.Pickup(All<WeaponItem>().First(w => w.ItemID == id)));
        EnemyNumber(1).transform.position = player.transform.position + new Vector3(enemyDistance, 0, 0);
        Engine.Run(0.1f);
        return player;
    }

    [Fact]
    public void KalashBashOnAnEnemyBleedsAndSoundsWhileTheFistHurts()
    {
        Armed(0, 1.5f);
        InputAction.Press("primary");
        Engine.Run(0.05f);
        InputAction.Release("primary");
        Engine.Run(0.2f);
        Assert.Contains(All<Transform>(), t => t.name == "Blood(Clone)");
        Engine.Run(0.4f);
        Assert.Contains("sound AkBashEnemy", Screen);
        // A 0.05 s press at 1.5 units leaves blood within 0.2 s of release. By 0.6 s, the bash
        // sound has played and enemy 1 is at 2 HP.
        Assert.Contains("Enemy 1 HP: 2", Screen);
    }

    [Fact]
    public void ChargedColtIsThrownHitsAnEnemyAndFliesBack()
    {
        Armed(1, 4);
        InputAction.Press("primary");
        Engine.Run(0.5f);
        // The screen length at release marks where the throw's output begins, so text from before
        // it cannot match the later show of the Colt.
        int thrown = Screen.Length;
        InputAction.Release("primary");
        Assert.Contains("hide Player(Clone)/Colt", Screen);

        RunUntil(() => Screen.Substring(thrown).Contains("show Player(Clone)/Colt"), 3);
        Assert.Contains("show Player(Clone)/Colt", Screen.Substring(thrown));
        Assert.Contains("hit someone", Screen);
        Assert.Contains("sound ColtHit", Screen);
        // Damage is the saved pistol whip (2) times 1.5 for half of the full charge.
        Assert.Matches(new Regex(@"(?m)^ *[\d.]+  3\r?$"), Screen);
        // Once the Colt is back in hand, no flying copy is left.
        Assert.Empty(All<FlyingColt>());
    }

    [Fact]
    public void BulletsBleedOnTheBodiesTheyCountAndHitWallsOtherwise()
    {
        Load(1);
        Engine.Run(0.1f);
        Assert.Equal("Blood(Clone)", Shoot<EnemyBullet>(PlayerController.Instance));
        // An enemy bullet aimed at the player leaves blood, while a friendly bullet aimed at enemy
        // 1 leaves a wall hit.
        Assert.Equal("Wall Hit(Clone)", Shoot<FriendlyBullet>(EnemyNumber(1)));
    }

    /// <summary>Shoots from 3 units west of the target; returns the effect that the hit left.</summary>
    static string Shoot<T>(Component target) where T : Projectile, new()
    {
        var gun = new GameObject("Gun").transform;
        gun.position = target.transform.position - new Vector3(3, 0, 0);
        gun.forward = new Vector3(1, 0, 0);
        var effects = All<Transform>().Select(t => t.name).ToList();
        var bullet = Object.Instantiate(Scenes.Projectile<T>("Bullet"), gun.position, Quaternion.identity);
        bullet.GetComponent<Projectile>().Shoot(gun, 10);
        Engine.Run(0.3f);
        Assert.True(bullet == null);
        // Except compares names and drops repeats, so this passes only when the hit added exactly
        // one name not already in the scene.
        return All<Transform>().Select(t => t.name).Except(effects).Single();
    }

    [Fact]
    public void HealthAndAmmoPickupsAreTakenByThePlayerAlone()
    {
        Load(1);
        Engine.Run(0.1f);
        var byEnemy = Drop<HealthPickup>(EnemyNumber(1));
        var health = Drop<HealthPickup>(PlayerController.Instance);
        var ammo = Drop<AmmoPickup>(PlayerController.Instance);
        SetField(ammo.GetComponent<AmmoPickup>(), "amount", 2);
        var bullets = PlayerController.Instance.currBullets;
        Engine.Run(0.1f);
        // The health pickup dropped on enemy 1 stays, while both pickups dropped on the player are
        // taken within 0.1 s. The ammo pickup, set to 2, adds exactly 2 bullets.
        Assert.False(byEnemy == null);
        Assert.True(health == null);
        Assert.True(ammo == null);
        Assert.Equal(bullets + 2, PlayerController.Instance.currBullets);
        Assert.Contains("Player HP: " + (GameManager.Instance.StartHP + SaveManager.Instance.currHealthReceived), Screen);
    }

    static GameObject Drop<T>(Component at) where T : Pickup, new()
    {
        var prefab = Engine.Prefab(new GameObject(typeof(T).Name));
        prefab.AddComponent<SphereCollider>().isTrigger = true;
        prefab.AddComponent<T>();
        return Object.Instantiate(prefab, at.transform.position, Quaternion.identity);
    }
}
