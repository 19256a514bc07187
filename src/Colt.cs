/*
 * A charge-and-throw weapon. PrepareAttack starts a charge when canAttack allows it. Attack acts
 * only after a charge: it spawns a flying colt whose damage and speed scale with the attack bonus,
 * then hides the held model. FinishAttack runs through CanAttackToggle when the thrown colt
 * returns; it shows the model again and turns attacking and shooting back on.
 */
using UnityEngine;

public class Colt : Weapon
{
    [SerializeField] GameObject flyingColtPrefab;
    [SerializeField] float throwVelocity;
    [SerializeField] Transform coltThrowSpawn;
    [SerializeField] float primaryDamage;

    [SerializeField] Renderer coltRenderer;

    bool charged;

    protected override void PrepareAttack()
    {
        if (canAttack)
        {
            canAttack = false;
            canShoot = false;
            PlayerController.Instance._animator.SetBool("charging", true);
            print("preparing colt attack");
            // charged gates Attack, so releasing without a prior charge does nothing.
            charged = true;
            charging = true;
        }
        
    }

    public void CanAttackToggle()
    {
        FinishAttack();
    }

    protected override void Attack()
    {
        if (charged)
        {
            // Damage is the saved pistol-whip value times 1 + (attackBonus / bonusTime) *
            // bonusMultiplier; for example, bonus 1, bonusTime 2 and multiplier 2 give 1 + 0.5 * 2
            // = double damage.
            primaryDamage = SaveManager.Instance.currPistolWhip * (1 + (attackBonus / bonusTime) * bonusMultiplier);
            charged = false;
            PlayerController.Instance._animator.SetBool("charging", false);
            GameObject bullet = Instantiate(flyingColtPrefab, coltThrowSpawn.position, Quaternion.Euler(coltThrowSpawn.forward));
            // Overwrites the projectile's own lookup with this instance, so its return calls back
            // into this weapon.
            bullet.GetComponent<FlyingColt>().parentColt = this;
            bullet.GetComponent<FlyingColt>().primaryDamage = primaryDamage;
            bullet.transform.forward = coltThrowSpawn.forward;
            bullet.GetComponent<Projectile>().Shoot(coltThrowSpawn, throwVelocity * (1 + (attackBonus / bonusTime) * bonusMultiplier));

            coltRenderer.enabled = false;

            UpdateChargeBar(0f);
            // The bonus and charge bar are reset after each throw, so the next throw starts from
            // base damage and speed.
            attackBonus = 0;
            charging = false;
        }
    }

    void FinishAttack()
    {
        coltRenderer.enabled = true;
        canAttack = true;
        canShoot = true;
    }
}
