using UnityEngine;

/// <summary>
/// Picking this up only removes it; the amount field is not read anywhere here.
/// </summary>
public class AmmoPickup : Pickup
{
    [SerializeField] int amount;
    protected override void PickUpByPlayer()
    {
        Destroy(gameObject);
    }
}
