/*
 * Spins the object around its local up axis at spinningSpeed degrees per second.
 */
using UnityEngine;

public class PickupSpinner : MonoBehaviour
{
    [SerializeField] private float spinningSpeed;

    private void Update()
    {
        transform.Rotate(Vector3.up * spinningSpeed * Time.deltaTime);
    }
}
