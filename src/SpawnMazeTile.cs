using UnityEngine;

/// <summary>
/// A tile that things are spawned on. A tile with a weapon point also spawns one weapon there at Start.
/// </summary>
public class SpawnMazeTile : MazeTile
{
    [SerializeField] private Transform spawnPoint;
    [SerializeField] private Transform weaponPoint;

    private void Start()
    {
        if (weaponPoint == null) return;

        GameObject weapon = GameManager.Instance.GetWeaponSpawn();
        if (weapon != null)
        {
            Instantiate(weapon, weaponPoint.position, Quaternion.identity);
        }
    }

    public GameObject SpawnThing(GameObject prefab)
    {
        return Instantiate(prefab, spawnPoint.position, spawnPoint.rotation);
    }
}
