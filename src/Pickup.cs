/*
 * Base class for pickups. A trigger contact counts only when the object is on layer 3 and also
 * tagged Player.
 */
using UnityEngine;

public abstract class Pickup : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 3 && other.gameObject.tag == "Player")
        {
            PickUpByPlayer();
        }
    }

    /// <summary>
    /// Does nothing by default. Subclasses supply the effect.
    /// </summary>
    protected virtual void PickUpByPlayer()
    {

    }
}
