using System.Collections;
using StarterAssets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the player's weapons: pressing Primary prepares an attack and releasing it attacks. While
/// charging, attackBonus grows up to bonusTime and the charge bar shows how full it is.
/// </summary>
public abstract class Weapon : MonoBehaviour
{
    protected bool canAttack = true;
    protected bool canShoot = true;
    protected bool charging;
    protected float attackBonus;
    [SerializeField] protected float bonusTime;
    [SerializeField] protected float bonusMultiplier;
    [SerializeField] protected AnimationCurve bashCurve;
    [SerializeField] private float primaryDelay;
    [SerializeField] private Image chargeBar;
    protected AudioSource _source;
    private Controls controls;

    private void Awake()
    {
        controls = new Controls();
        controls.gameplay.Primary.started += _ => PrepareAttack();
        controls.gameplay.Primary.canceled += _ => Attack();
    }

    private void OnEnable() => controls.Enable();
    private void OnDisable() => controls.Disable();

    protected virtual void Start()
    {
        _source = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if (!charging) return;

        attackBonus = Mathf.Min(attackBonus + Time.deltaTime, bonusTime);
        UpdateChargeBar(attackBonus / bonusTime);
    }

    protected virtual void PrepareAttack() { }

    /// <summary>
    /// Ends the charge.
    /// </summary>
    protected virtual void Attack()
    {
        charging = false;
        attackBonus = 0;
        UpdateChargeBar(0f);
    }

    protected void UpdateChargeBar(float amount)
    {
        chargeBar.fillAmount = amount;
    }

    private IEnumerator PrimaryDelay()
    {
        yield return new WaitForSeconds(primaryDelay);
        canAttack = true;
    }
}
