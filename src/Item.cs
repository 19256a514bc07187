using UnityEngine;

public enum ItemType
{
    Weapon,
    Medkit,
    Treasure
}

/// <summary>
/// Something a fighter picks up by touching it. ItemID is the index into the fighter's weapons list.
/// </summary>
public class Item : MonoBehaviour
{
    public ItemType ItemType;
    public int ItemID;

    /// <summary>
    /// A living Character that touches the item is offered it; the item is gone once it is taken.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Character character = other.GetComponent<Character>();

        if (character != null && !character._dead && character.Pickup(this))
        {
            Destroy(gameObject);
        }
    }
}
