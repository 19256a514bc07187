/*
 * Health pickup that heals the player by the upgrade amount stored in the save data, then removes
 * itself.
 */
using UnityEngine;

public class HealthPickup : Pickup
{
    [SerializeField] private int amount;

    private void Start()
    {
        // The saved value overrides whatever is set in the inspector.
        amount = SaveManager.Instance.currHealthReceived;
    }

    protected override void PickUpByPlayer()
    {
        PlayerController.Instance.Heal(amount);
        Destroy(gameObject);
    }
}
