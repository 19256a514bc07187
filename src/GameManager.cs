/*
 * Runs a match in which the player and enemies fight in a maze whose tiles rotate in timed groups.
 * Start spawns the player on one random spawn tile and an enemy on each other tile, then starts a
 * countdown. GameStarted gates player movement until the countdown reaches "GO!". Update rotates
 * one group of tiles every delayTime seconds and makes the next group blink as a warning. Enemy
 * deaths are counted until the treasure tile opens, and the editor button GenerateTileLists builds
 * the tile groups by shuffling and splitting the maze tiles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using EasyButtons;

using Random = System.Random;

public class GameManager : MonoBehaviour
{
    private static Random rng = new Random();

    [SerializeField] private GameObject enemyPrefab;
    [SerializeField] private List<SyncedTileList> tileLists;
    [SerializeField] private int tileListAmount;
    [SerializeField] private float delayTime;
    private int _currentListIndex;

    public GameObject treasurePrefab;

    private bool _gameStarted;
    [SerializeField] private float startDelay;

    [SerializeField] private List<WeaponSpawn> weaponSpawns;
    public static GameManager Instance;

    [SerializeField] private int startHP;
    [SerializeField] private float normalWalkSpeed;
    [SerializeField] private float chargedWalkSpeed;
    [SerializeField] private float fullChargeTime;
    [SerializeField] private float timeLimit = 60f;

    private PlayerController player;
    private AudioSource menuSound;
    [SerializeField] private AudioClip clickSound;
    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private List<SpawnMazeTile> spawnTiles;

    private float currentTime;
    private int currentTileListIndex = 0;

    private int currPlayerDead;

    [SerializeField] private TreasureTile treasureTile;

    public bool GameStarted      => _gameStarted;
    /// <summary>
    /// Returns the prefab of the spawn entry used least so far and counts the new use, which
    /// spreads weapons evenly. OrderBy keeps list order on ties, so entries with counts 0, 1, 0
    /// give the first one. An empty list gives null.
    /// </summary>
    public GameObject GetWeaponSpawn()
    {
        WeaponSpawn ws =
            weaponSpawns.OrderBy(x => x.NumberSpawned).FirstOrDefault();

        if (ws != null)
        {
            ws.NumberSpawned++;

            return ws.WeaponPrefab;
        }

        return null;
    }

    public int StartHP                => startHP;
    public float NormalWalkSpeed      => normalWalkSpeed;
    public float ChargedWalkSpeed     => chargedWalkSpeed;
    public float FullChargeTime       => fullChargeTime;

    /// <summary>
    /// Runs from the first frame, before the countdown ends. The group that blinks is always the
    /// next one to rotate.
    /// </summary>
    private void Update()
    {
        currentTime += Time.deltaTime;
        if(currentTime > delayTime)
        {
            currentTime = 0;
            tileLists[currentTileListIndex].RotateAll();
            SoundManager.Instance.PlayTileTurn();

            currentTileListIndex++;
            // The index wraps at tileListAmount, so tileLists must hold at least that many groups.
            if (currentTileListIndex == tileListAmount) currentTileListIndex = 0;
            tileLists[currentTileListIndex].StartBlinking();
        }
    }

    private void Awake() {
        Instance = this;
        Cursor.visible = false;
    }

    /// <summary>
    /// Enemies get ids 1, 2, … in spawn-tile order, skipping the player's tile. Id 0 is the
    /// player's HUD slot. With 4 tiles and the player on tile 2, the enemies on tiles 0, 1 and 3
    /// get ids 1, 2 and 3.
    /// </summary>
    private void Start()
    {
        // The integer Range excludes its upper bound, so every index is a valid spawn tile.
        int playerSpawnIndex = UnityEngine.Random.Range(0, spawnTiles.Count);

        player = spawnTiles[playerSpawnIndex].SpawnThing(playerPrefab).GetComponent<PlayerController>();
        player.hudInfo = UIController.Instance.AddPlayerInfo(0);

        UIController.Instance.SetTimer(timeLimit);

        // Resets the time scale so waits and movement run at normal speed whatever value it held
        // before.
        Time.timeScale = 1;

        Cursor.visible = true;

        int id = 1;
        for (int i = 0; i < spawnTiles.Count; i++)
        {
            if (i == playerSpawnIndex) continue;
            Enemy enemy = spawnTiles[i].SpawnThing(enemyPrefab).GetComponent<Enemy>();
            enemy.id = id;
            enemy.hudInfo = UIController.Instance.AddPlayerInfo(enemy.id);
            id++;
        }
        StartGame();

        StartCoroutine("SetCamera");
    }

    /// <summary>
    /// Sets the camera target 0.1 seconds after the player is spawned, not in the same frame.
    /// </summary>
    IEnumerator SetCamera()
    {
        yield return new WaitForSeconds(0.1f);

        CameraFollower.Instance.SetTarget(player.transform);        
    }

    public void SuddenDeath()
    {
        player.Die();
    }

    public void PlayerWins()
    {
        print("player wins the game, yay");
        UIController.Instance.GameWon();
    }

    public void PlayerLoses()
    {
        print("player is dead, nay");
        UIController.Instance.GameOver();
    }

    /// <summary>
    /// The count is compared with the number of enemies Start spawned, one per spawn tile except
    /// the player's. With 4 spawn tiles, the third call unblocks the treasure.
    /// </summary>
    public void OnPlayerDie()
    {
        currPlayerDead++;

        if(currPlayerDead == spawnTiles.Count-1)
        {
            treasureTile.Unblock();
        }
    }

    private void StartGame()
    {
        StartCoroutine("StartGame_Internal");

        tileLists[currentTileListIndex].StartBlinking();
    }

    /// <summary>
    /// From the start, the countdown takes startDelay + 4 seconds in total. Player movement is
    /// allowed at "GO!", one second before the clock starts.
    /// </summary>
    private IEnumerator StartGame_Internal()
    {
        yield return new WaitForSeconds(startDelay);

        UIController.Instance.SetCountdownText("3");

        yield return new WaitForSeconds(1.0f);

        UIController.Instance.SetCountdownText("2");

        yield return new WaitForSeconds(1.0f);

        UIController.Instance.SetCountdownText("1");

        yield return new WaitForSeconds(1.0f);

        UIController.Instance.SetCountdownText("GO!");

        _gameStarted = true;

        yield return new WaitForSeconds(1.0f);

        UIController.Instance.SetCountdownText("");
        UIController.Instance.StartClock();
    }

    [Button]
    public void GenerateTileLists() {
        // Tiles with ChosenIndex 0 are left out of every group.
        List<TerrainMazeTile> validTiles = new List<TerrainMazeTile>(FindObjectsOfType<TerrainMazeTile>().Where(x => x.ChosenIndex != 0));
        print(validTiles.Count);
        validTiles = Shuffle(validTiles);    
        var splitTiles = Split(validTiles);
        print(splitTiles.Count);

        tileLists = new List<SyncedTileList>();

        for (int i = 0; i < splitTiles.Count; i++) {
            tileLists.Add(new SyncedTileList(splitTiles[i], i));
        }
    }

    /// <summary>
    /// Deals the items round-robin into tileListAmount groups. For 7 items and an amount of 3, the
    /// groups hold indices {0,3,6}, {1,4} and {2,5}. With fewer items than the amount, fewer groups
    /// come back.
    /// </summary>
    public List<List<T>> Split<T> (List<T> source) {
        return source
            .Select((value, index) => new {value, index})
            .GroupBy(w => w.index % tileListAmount)
            .Select(group => group.Select(x => x.value).ToList())
            .ToList();
    }

    /// <summary>
    /// Fisher–Yates shuffle done in place. The same list object is returned. Lists of 0 or 1 items
    /// are left unchanged.
    /// </summary>
    public List<T> Shuffle<T> (List<T> list) {
        int n = list.Count;  
        while (n > 1) {  
            n--;  
            int k = rng.Next(n + 1);  
            T value = list[k];  
            list[k] = list[n];  
            list[n] = value;  
        }

        return list;
    }
}
