using UnityEngine;

/// <summary>
/// A fighter's blow: while its trigger is on, every other living Character it touches takes damage.
/// </summary>
public class MeleeWeapon : MonoBehaviour
{
    [SerializeField] private Character owner;

    public void TurnColliderOn()
    {
        GetComponent<Collider>().enabled = true;
    }

    public void TurnColliderOff()
    {
        GetComponent<Collider>().enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        Character character = other.GetComponent<Character>();

        if (character != null && character != owner && !character._dead)
        {
            character.TakeDamage(transform.position);
        }
    }
}
