/*
 * A serializable pairing of a read-only weapon prefab and a public spawn count.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponSpawn
{
    [SerializeField] GameObject weaponPrefab;
    public int NumberSpawned;

    public GameObject WeaponPrefab { get => weaponPrefab; }
}
