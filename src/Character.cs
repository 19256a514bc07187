/*
 * Abstract base for a combat character whose subclasses supply speed and HP handling through
 * SetSpeed and SetHP, which Start calls with values from GameManager. Pickup switches on a weapon
 * object once, or ends the game with a win for treasure. Attack runs a timed coroutine that opens
 * the melee collider for a short window and blocks further attacks until it finishes. TakeDamage
 * removes one HP per hit and either dies at zero or staggers and computes a knockback, whose
 * knockedBack flag clears shortly afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using EasyButtons;

public abstract class Character : MonoBehaviour
{
    protected int currHP;
    protected float currSpeed;
    bool _armed;
    bool _charging;
    /// <summary>
    /// Cleared when an attack starts and set again 0.7 seconds plus attackDelay later.
    /// </summary>
    protected bool canAttack = true;
    public PlayerInfo hudInfo;
    [SerializeField] private float attackDelay;
    public bool _dead;
    public Animator _animator;
    [SerializeField] protected List<GameObject> weapons;
    protected AudioSource playerSound;
    [SerializeField] private AudioClip medkitSound;
    [SerializeField] private AudioClip ammoSound;
    [SerializeField] private AudioClip death1;
    [SerializeField] private AudioClip death2;
    [SerializeField] private AudioClip hurt;
    protected bool knockedBack;
    [SerializeField] protected float knockbackResetTime;
    [SerializeField] private MeleeWeapon weapon;
    [SerializeField] private float knockBackForceApplied;
    [SerializeField] List<AudioClip> deathSounds;

    // Start is called before the first frame update
    protected virtual void Start()
    {
        SetSpeed(GameManager.Instance.NormalWalkSpeed);
        SetHP(GameManager.Instance.StartHP);
        playerSound = GetComponent<AudioSource>();
        weapon.TurnColliderOff();
    }

    protected abstract void SetSpeed(float newSpeed);

    protected abstract void SetHP(int newHP);

    public void SetWeaponActive(int weaponIndex) {
        weapons [weaponIndex].SetActive (true);
    }

    public bool Pickup(Item item)
    {
        // A second weapon returns false while one is held; ItemID indexes the weapons list, so it
        // must be in range.
        if (item.ItemType == ItemType.Weapon && !_armed)
        {
            SetWeaponActive(item.ItemID);
            _armed = true;
            OnArmed();

            return true;
        }
        else if (item.ItemType == ItemType.Treasure) // treasure
        {
            SoundManager.Instance.PlayTreasurePickup();
            
            GameManager.Instance.PlayerWins();

            return true;
        }
        else
        {
            return false;
        }
    }

    protected virtual void OnArmed() { }

    protected void Attack()
    {
        if (canAttack) {
            weapon.TurnColliderOff();
            // Started by name, so renaming AttackInternal breaks this call.
            StartCoroutine("AttackInternal");
        }
    }

    protected IEnumerator AttackInternal() {

        weapon.TurnColliderOff();
        print ("attack");

        _animator.SetTrigger("attack");
        canAttack = false;
        // The hit window runs from 0.3 to 0.7 seconds, so with an attackDelay of 0.5 the next
        // attack is allowed at 1.2 seconds.
        yield return new WaitForSeconds(0.3f);
        weapon.TurnColliderOn();
        yield return new WaitForSeconds(0.4f);
        weapon.TurnColliderOff();
        yield return new WaitForSeconds(attackDelay);
        canAttack = true;
    }

    [Button]
    public void TakeDamage(Vector3 source)
    {
        currHP--;
        hudInfo.UpdateHP(currHP);

        // Starting from 3 HP, the hits give 2, 1, 0, so death comes on the third hit, and the
        // return skips the hurt sound and knockback.
        if (currHP == 0)
        {
            Die();
            return;
        }

        playerSound.PlayOneShot(hurt, 0.8f);
        _animator.SetTrigger("stagger");
        KnockBack(source, knockBackForceApplied);
    }

    public virtual void Die()
    {
        if (_dead) return; // death has already been done

        GameManager.Instance.OnPlayerDie();
        GetComponent<Collider>().enabled = false;
        PlayDeath();
        _dead = true;
    }

    protected void PlayDeath() {
        print ("dying");
        weapon.TurnColliderOff();

        _animator.SetLayerWeight(1, 0);
        _animator.SetLayerWeight (2, 100);
        
        // The integer Range excludes 3, so only a roll of 2 of {0,1,2} picks "die" and the other
        // two pick "die2".
        int chance = Random.Range (0, 3);

        playerSound.PlayOneShot(deathSounds [Random.Range (0, deathSounds.Count)]);
        if (chance > 1) {
            _animator.SetTrigger ("die");
        }
        else {
            _animator.SetTrigger ("die2");
        }
    }

    protected virtual Vector3 KnockBack(Vector3 source, float force)
    {
        knockedBack = true;
        // Y is zeroed so the push is horizontal, pointing away from the source; a character at x=2
        // hit from x=0 gets (1,0,0) times the force.
        Vector3 normalizedDiff = Vector3.Normalize(new Vector3(transform.position.x, 0, transform.position.z) - new Vector3(source.x, 0, source.z));

        Vector3 amount = normalizedDiff * force;

        // Keeps knockedBack true for 0.08 seconds.
        Invoke("ResetKnockBack", 0.08f);

        return amount;
    }

    protected virtual void ResetKnockBack()
    {
        knockedBack = false;
    }
}
