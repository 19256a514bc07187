/*
 * On Unblock, tweens the blocker to two units below this tile over unblockTime.
 */
using DG.Tweening;
using EasyButtons;
using UnityEngine;

public class TreasureTile : SpawnMazeTile
{
    public GameObject blocker;
    [SerializeField] private float unblockTime;

    [Button]
    public void Unblock()
    {
        blocker.transform.DOMoveY(transform.position.y - 2f, unblockTime);
    }
}
