/*
 * Rotates the object around a local axis at spinningSpeed degrees per second. The axis length
 * scales the speed.
 */
using UnityEngine;

public class Spinner : MonoBehaviour
{
    [SerializeField] private float spinningSpeed;
    [SerializeField] private Vector3 axis;

    private void Update()
    {
        transform.Rotate(axis * spinningSpeed * Time.deltaTime);
    }
}
