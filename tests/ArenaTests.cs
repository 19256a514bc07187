/*
 * Drives the arena scene end to end on the stub engine. Each test loads level 1 or starts the
 * arena through a helper, sets input with InputAction, and advances simulated time with Engine.Run
 * or RunUntil. It then checks the Screen text, where the stubs print shows, hides, looks and
 * sounds as lines, and checks the objects gathered with All. Private state is read and written
 * through Field and SetField by name as strings, so the compiler does not catch a renamed field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityStub;
using Xunit;

public class ArenaTests : Game
{
    [Fact]
    public void ArenaSpawnsEveryoneCountsDownAndLetsThePlayerWalkOnlyAfterGo()
    {
        Load(1);
        Assert.Single(All<PlayerController>());
        Assert.Equal(new[] { 1, 2, 3 }, All<Enemy>().Select(e => e.id).OrderBy(id => id));
        // The count of four matches the one player and the three enemies checked just above.
        Assert.Equal(4, All<PlayerInfo>().Length);

        var player = PlayerController.Instance.transform;
        var spawn = player.position;
        // Movement is held from before the countdown ends. At 3.9 s the x position is still the
        // spawn x, so walking stays locked through "3" to "1". By 4.4 s "GO!" has shown and the
        // player has moved more than 0.5 along x, which puts GO between those two times.
        InputAction.Set("Movement", new Vector2(1, 0));
        Engine.Run(3.9f);
        Assert.Contains("Countdown: 3", Screen);
        Assert.Contains("Countdown: 1", Screen);
        Assert.DoesNotContain("GO!", Screen);
        Assert.Equal(spawn.x, player.position.x);
        Assert.Same(player, CameraFollower.Instance.target);

        Engine.Run(0.5f);
        Assert.Contains("Countdown: GO!", Screen);
        Assert.True(player.position.x > spawn.x + 0.5f);
    }

    [Fact]
    public void TileGroupsBlinkThenTurnOneAfterAnother()
    {
        Load(1);
        // Sorting by name lines tiles[i] up with the "Tile i" paths printed on the screen.
        var tiles = All<TerrainMazeTile>().OrderBy(t => t.name).Select(t => t.ChosenVariant.transform).ToArray();
        // At 4.9 s tile 0 has blinked lit but has not turned, and tile 2 is untouched. By 5.1 s
        // the turn sound has played and tile 1 is at 90 while tile 2 is still at 0. By 10.1 s tile
        // 2 has blinked, tile 3 is at 270, and tile 0 has made its first quarter turn.
        Engine.Run(4.9f);
        Assert.Contains("Tile 0/Variant 1 looks Tile Lit", Screen);
        Assert.DoesNotContain("Tile 2/Variant 1 looks Tile Lit", Screen);
        Assert.Equal(0, tiles[0].rotation.eulerAngles.y, 0.1f);

        Engine.Run(0.2f);
        Assert.Contains("sound TileTurn", Screen);
        Assert.Equal(90, tiles[1].rotation.eulerAngles.y, 0.1f);
        Assert.Equal(0, tiles[2].rotation.eulerAngles.y, 0.1f);

        Engine.Run(5);
        Assert.Contains("Tile 2/Variant 1 looks Tile Lit", Screen);
        Assert.Equal(270, tiles[3].rotation.eulerAngles.y, 0.1f);
        Assert.Equal(90, tiles[0].rotation.eulerAngles.y, 0.1f);
    }

    [Fact]
    public void GenerateTileListsShufflesTheTurningTilesAndDealsThemRoundRobin()
    {
        Load(1);
        var manager = GameManager.Instance;
        // Items are dealt round robin into three groups, so 7 items give {0,3,6}, {1,4}, {2,5}.
        // With only two items there are just two groups of one, and no empty third group is
        // returned.
        Assert.Equal(new[] { new[] { 0, 3, 6 }, new[] { 1, 4 }, new[] { 2, 5 } }, manager.Split(Enumerable.Range(0, 7).ToList()).Select(g => g.ToArray()));
        Assert.Equal(new[] { new[] { 0 }, new[] { 1 } }, manager.Split(new List<int> { 0, 1 }).Select(g => g.ToArray()));
        var shuffled = manager.Shuffle(Enumerable.Range(0, 20).ToList());
        Assert.Equal(Enumerable.Range(0, 20), shuffled.OrderBy(i => i));
        // The chance that a shuffle of 20 items keeps their order is 1 in 20!, so this check is in
        // effect certain.
        Assert.NotEqual(Enumerable.Range(0, 20), shuffled);

        // After this tile is changed, the expected counts 2, 2 and 1 add up to five turning tiles
        // dealt round robin.
        SetField(All<TerrainMazeTile>()[0], "_chosenIndex", 0);
        manager.GenerateTileLists();
        var lists = (List<SyncedTileList>)Field(manager, "tileLists");
        Assert.Equal(new[] { 2, 2, 1 }, lists.Select(l => ((List<TerrainMazeTile>)Field(l, "tileList")).Count));
    }

    [Fact]
    public void PlayerWalksAimsAtThePointerAndPauses()
    {
        StartArena();
        var player = PlayerController.Instance.transform;
        var from = player.position;
        InputAction.Set("Movement", new Vector2(0, -1));
        Engine.Run(1);
        // Holding (0, -1) for one second moves the player 3.5 along -z, within 0.2. Yet forward.x
        // stays near 1, so the facing follows the aim and not the walking direction.
        Assert.Equal(from.z - 3.5f, player.position.z, 0.2f);
        Assert.Equal(1, player.forward.x, 0.05f);

        InputAction.Press("menu");
        Assert.Contains("show HUD/Pause", Screen);
        var paused = player.position;
        Engine.Run(1);
        // While paused, a whole second of Engine.Run leaves the position exactly unchanged.
        Assert.Equal(paused, player.position);

        InputAction.Press("menu");
        Assert.Contains("hide HUD/Pause", Screen);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void WalkingOntoAWeaponArmsThePlayerWhoRefusesASecondOne()
    {
        StartArena();
        var player = PlayerController.Instance;
        var item = All<WeaponItem>().OrderBy(i => Vector3.Distance(i.transform.position, player.transform.position)).First();
        int id = item.ItemID;
        Walk(item.transform.position);
        RunUntil(() => item == null, 2);

        Assert.True(item == null);
        // An ItemID of 0 shows the Kalash on the player, and any other ID shows the Colt.
        Assert.Contains(id == 0 ? "show Player(Clone)/Kalash" : "show Player(Clone)/Colt", Screen);
        Assert.Contains("sound MeleePickup", Screen);
        // Picking up the same item again is refused while a weapon is held.
        Assert.False(player.Pickup(item));
    }

    [Fact]
    public void FistsHurtAndKillAndTheThirdDeathUnblocksTheTreasure()
    {
        StartArena();
        var blocker = All<TreasureTile>().Single().blocker.transform;
        // The regex dot matches any one-character enemy id, so a hit on any of the three enemies
        // passes.
        RunUntil(() => Regex.IsMatch(Screen, "Enemy . HP: 2"), 10);
        Assert.Contains("sound Hurt", Screen);

        RunUntil(() => All<Character>().Count(c => c._dead) == 2, 30);
        Engine.Run(0.1f);
        // After two deaths the blocker is still at height 0. One second after the third death it
        // has sunk to -2.
        Assert.Equal(0, blocker.position.y);
        Assert.Contains("dying", Screen);

        RunUntil(() => All<Character>().Count(c => c._dead) == 3, 30);
        Engine.Run(1.1f);
        Assert.Equal(-2, blocker.position.y, 0.01f);
    }

    [Fact]
    public void TakeDamageKnocksBackAndKillsOnlyWhenHPLandsOnZero()
    {
        Load(1);
        Engine.Run(0.1f);
        var enemy = EnemyNumber(1);
        var from = enemy.transform.position;
        // A hit from one unit on the -x side pushes the enemy toward +x, more than 0.5 within 0.2
        // s. HP goes from 3 to 2 to 1 to 0, and the enemy dies on the third hit. A fourth hit
        // takes HP to -1, yet "dying" is printed only once.
        enemy.TakeDamage(from - new Vector3(1, 0, 0));
        Engine.Run(0.2f);
        Assert.Contains("Enemy 1 HP: 2", Screen);
        Assert.True(enemy.transform.position.x > from.x + 0.5f);

        enemy.TakeDamage(from);
        Assert.False(enemy._dead);
        enemy.TakeDamage(from);
        Assert.True(enemy._dead);
        enemy.TakeDamage(from);
        Assert.Contains("Enemy 1 HP: -1", Screen);
        Assert.Single(Regex.Matches(Screen, "dying"));
    }

    [Fact]
    public void ThePlayerReachesTheTreasureOnlyOnceTheBlockerIsDownAndWins()
    {
        StartArena();
        EnemyNumber(1).Die();
        EnemyNumber(2).Die();
        // Enemy 3 is disabled rather than killed, so it keeps the blocker up. After 4.5 s of
        // walking the player is still more than 1.9 from the treasure.
        EnemyNumber(3).enabled = false;
        var treasure = All<Item>().Single(i => i.ItemType == ItemType.Treasure).transform.position;
        Walk(treasure);
        Engine.Run(4.5f);
        Assert.True(Vector3.Distance(PlayerController.Instance.transform.position, treasure) > 1.9f);
        Assert.DoesNotContain("You Win", Screen);

        EnemyNumber(3).Die();
        RunUntil(() => Screen.Contains("You Win"), 3);
        Assert.Contains("show HUD/You Win", Screen);
        Assert.Contains("sound TreasurePickup", Screen);
        Assert.Contains("player wins the game, yay", Screen);
    }

    [Fact]
    public void WhenTheClockRunsOutThePlayerDiesAndLoses()
    {
        StartArena();
        foreach (var enemy in All<Enemy>()) enemy.enabled = false;
        // With no enemies active, "Timer: 1" shows at 60.5 s and the player is dead by 61.5 s. The
        // clock therefore runs out between those two times.
        Engine.Run(60.5f);
        Assert.Contains("Timer: 1", Screen);
        Assert.False(PlayerController.Instance._dead);

        Engine.Run(1);
        Assert.True(PlayerController.Instance._dead);
        Assert.Contains("player is dead, nay", Screen);
        Assert.Contains("show HUD/Game Over", Screen);
    }

    [Fact]
    public void EnemiesTakeTheNearestWeaponThenAttackTheNearestLivingFighter()
    {
        StartArena();
        var enemy = EnemyNumber(1);
        var weapon = All<WeaponItem>().OrderBy(w => Vector3.Distance(w.transform.position, enemy.transform.position)).First();
        var weaponAt = weapon.transform.position;
        // The enemy ends within 1.2 of where the nearest weapon lay. Its victim is whichever other
        // Character is nearest at that moment, which may be the player.
        RunUntil(() => weapon == null, 2);
        Assert.True(Vector3.Distance(enemy.transform.position, weaponAt) < 1.2f);

        var victim = All<Character>().Where(c => c != enemy).OrderBy(c => Vector3.Distance(c.transform.position, enemy.transform.position)).First();
        RunUntil(() => Vector3.Distance(enemy.transform.position, victim.transform.position) < 1.5f, 5);
        Engine.Frame();
        // One more frame after closing to within 1.5 lets the attack be set. The Animator stub
        // stores a trigger as true in its state dictionary.
        Assert.Equal(true, enemy._animator.state["attack"]);
    }

    [Fact]
    public void WeaponSpawnsAreSpreadEvenlyAndNoneComesFromAnEmptyList()
    {
        Load(1);
        // Two weapons of each ID, 0 and 1, are spawned.
        Assert.Equal(new[] { 0, 0, 1, 1 }, All<WeaponItem>().Select(w => w.ItemID).OrderBy(id => id));

        SetField(GameManager.Instance, "weaponSpawns", new List<WeaponSpawn>());
        // With an empty weaponSpawns list, GetWeaponSpawn returns null rather than throwing.
        Assert.Null(GameManager.Instance.GetWeaponSpawn());
    }
}
