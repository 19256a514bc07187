using UnityEngine;

/// <summary>
/// Picking this up adds amount to the player's bullets and removes it.
/// </summary>
public class AmmoPickup : Pickup
{
    [SerializeField] int amount;
    protected override void PickUpByPlayer()
    {
        PlayerController.Instance.currBullets += amount;
        Destroy(gameObject);
    }
}
