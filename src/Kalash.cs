/*
 * Melee bash weapon. Attack starts two timers from the same moment: one turns the hit collider on
 * and one turns it off. Trigger hits are recorded once per swing. FinishAttack turns these hits
 * into a camera shake and a sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Kalash : Weapon
{
    [SerializeField] private float bashDamage;
    [SerializeField] private float colliderOffTime;
    [SerializeField] private float colliderOnTime;
    [SerializeField] private AudioClip akBash;
    [SerializeField] private AudioClip akBashEnemy;

    [SerializeField] private Collider weaponCollider;
    private HashSet<Collider> hitObjects;
    private bool hitSomething;
    private bool hitEnemy;

    protected override void Start()
    {
        base.Start();

        // Bash damage comes from the save data, replacing the inspector value.
        bashDamage = SaveManager.Instance.currKalashBash;
    }

    protected override void PrepareAttack()
    {
        base.PrepareAttack();
        PlayerController.Instance._animator.SetBool("charging", true);
        charging = true;
    }

    protected override void Attack()
    {
        if (!canAttack) return;

        PlayerController.Instance._animator.SetBool("charging", false);

        base.Attack();

        // Both delays count from this call, so the collider stays on for colliderOffTime minus
        // colliderOnTime. For example, 0.1 and 0.3 give 0.2 seconds. The hit set is replaced for
        // each swing.
        Invoke(nameof(EnableCollider), colliderOnTime);
        hitObjects = new HashSet<Collider>();
        Invoke(nameof(FinishAttack), colliderOffTime);

        canAttack = false;
    }

    /// <summary>
    /// Each collider counts once per swing. Layer 7 produces blood and marks an enemy hit. Layer 9
    /// is ignored. Any other layer produces wall debris.
    /// </summary>
    public void HitCollider(Collider other)
    {
        if (!hitObjects.Contains(other))
        {
            hitObjects.Add(other);

            if(other.gameObject.layer == 7)
            {
                ParticleManager.Instance.SpawnBlood(other.ClosestPoint(transform.position));
                hitSomething = true;
                hitEnemy = true;
            }
            else if (other.gameObject.layer != 9)
            {
                ParticleManager.Instance.SpawnWall(other.ClosestPoint(transform.position));
                hitSomething = true;
            }

            
        }
    }

    private void OnTriggerEnter(Collider other) => HitCollider(other);

    private void EnableCollider()
    {
        weaponCollider.enabled = true;
        // The hit flags are cleared here, when the collider turns on, so only hits from this swing
        // count.
        hitSomething = false;
        hitEnemy = false;
    }

    private void FinishAttack()
    {
        if (hitSomething)
        {
            CameraFollower.Instance.StartShake(0.1f, 0.6f, bashCurve);
            if (hitEnemy)
            {
                _source.PlayOneShot(akBashEnemy);
            }
            else
            {
                _source.PlayOneShot(akBash);
            }
        }
        weaponCollider.enabled = false;
        // Turns the collider off before the cooldown coroutine starts.
        StartCoroutine("PrimaryDelay");
    }
}
