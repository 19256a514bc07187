/*
 * Drives an opponent through a NavMeshAgent. Each Update, unless the game hasn't started or the
 * enemy is dead or knocked back, it picks a goal by AI mode, routes the agent there and attacks a
 * victim closer than 1.5 units. In weapon mode it targets the nearest weapon item; OnArmed
 * switches it to hunting the nearest living Character. Speed changes are copied to the agent,
 * knockback pushes the agent's velocity directly, and death turns off the collider and agent.
 */
using EasyButtons;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class Enemy : Character
{
    [SerializeField] float health;
    [SerializeField] float rotationSpeed;
    [SerializeField] float burstDelay;
    [SerializeField] float shootDelay;
    [SerializeField] int burst;
    int currentBurst;
    bool canShoot = true;
    bool shooting;
    [SerializeField] GameObject bulletPrefab;
    [SerializeField] Transform bulletSpawner, fakeBulletSpawner;
    [SerializeField] float bulletVelocity;

    NavMeshAgent _agent;

    Vector3 offset;
    [SerializeField] float maxOffset;
    [SerializeField] LayerMask sightMask;
    [SerializeField] float maxRange;
    [SerializeField] List<GameObject> drops;
    [SerializeField] float maxPitchShift;

    void SetSpeed()
    {
        _agent.speed = currSpeed;
    }

    [SerializeField] AIMode aiMode;
    Item wantedItem;

    /// <summary>
    /// Sets goal from the current mode. A weapon target is searched for only while none is held, so
    /// the first item found stays the target. In character mode, a missing or dead victim triggers
    /// a new search; otherwise goal follows the victim each frame. Other modes leave goal
    /// unchanged.
    /// </summary>
    void AIGoal()
    {
        switch (aiMode)
        {
            case AIMode.LookingForWeapon:
                if (wantedItem == null)
                {
                    bool found = LocateItem(ItemType.Weapon);
                    if (!found)
                        break;
                    aiMode = AIMode.LookingForWeapon;
                    SetDestination(wantedItem.transform.position);
                }
                break;
            case AIMode.LookingForCharacter:
                if (victim == null || victim._dead)
                {
                    if (LocateVictim())
                        SetDestination(victim.transform.position);
                }
                else
                    goal = victim.transform.position;

                break;
        }
    }

    /// <summary>
    /// Switches to medkit hunting when HP is below the game's starting HP and a medkit exists;
    /// otherwise it switches to wandering.
    /// </summary>
    void Wander()
    {
        if(currHP < GameManager.Instance.StartHP)
        {
            if(LocateItem(ItemType.Medkit))
            {
                aiMode = AIMode.LookingForMedkit;
                return;
            }
        }
        aiMode = AIMode.Wandering;
    }

    Character victim;

    bool LocateVictim()
    {
        Character[] characters = FindObjectsOfType<Character>();
        if (characters.Length == 0)
            return false;
        // Picks the nearest Character that is neither this one nor dead; if, for example, only
        // this enemy exists, victim becomes null and the method returns false.
        victim = characters.Where(x => (x != this && !x._dead)).OrderBy(x => Vector3.Distance(transform.position, x.transform.position)).FirstOrDefault();



        return victim != null;
    }

    bool LocateItem(ItemType type)
    {
        switch (type)
        {
            case ItemType.Weapon:

                WeaponItem[] weaponItems = FindObjectsOfType<WeaponItem>();
                if (weaponItems.Length == 0)
                    return false;

                // Picks the nearest by straight-line distance, not path length; OrderBy is stable,
                // so ties keep the order the scene query returned.
                wantedItem = weaponItems.OrderBy(x => Vector3.Distance(transform.position, x.transform.position)).FirstOrDefault();

                if(wantedItem == null)
                    wantedItem = weaponItems[0];

                return true;

            case ItemType.Medkit:

                MedkitItem[] medkitItems = FindObjectsOfType<MedkitItem>();
                if (medkitItems.Length == 0)
                    return false;

                wantedItem = medkitItems.OrderBy(x => Vector3.Distance(transform.position, x.transform.position)).FirstOrDefault();

                if (wantedItem == null)
                    wantedItem = medkitItems[0];

                return true;
        }
        // Item types without a case return false and leave wantedItem unchanged.
        return false;
    }

    protected override void OnArmed()
    {
        aiMode = AIMode.LookingForCharacter;
    }

    Vector3 goal;

    void SetDestination(Vector3 newDestination)
    {
        goal = newDestination;
        NavMeshHit hit;
        // goal is stored even when no NavMesh point lies within 5 units, so Update tries the same
        // goal again on the next frame.
        if (NavMesh.SamplePosition(newDestination, out hit, 5f, NavMesh.AllAreas))
            MoveToDestination(goal);
    }

    public void MoveToDestination(Vector3 targetPosition)
    {
        NavMeshPath path = new NavMeshPath();

        // A complete path goes straight to the target. A partial path is cut to its last corner,
        // the closest reachable point. With no corners, the agent keeps its current destination.
        if (_agent.CalculatePath(targetPosition, path) && path.status == NavMeshPathStatus.PathComplete)
            _agent.SetDestination(targetPosition);
        else
        {
            if(path.corners.Length != 0)
            {
                Vector3 correctedDestination = path.corners[path.corners.Length - 1];
                _agent.SetDestination(correctedDestination);
            }
        }
    }

    void Update()
    {
        if (!GameManager.Instance.GameStarted || _dead || knockedBack)
            return;

        AIGoal();

        // Routing is requested again every frame, so a moving victim is followed.
        SetDestination(goal);

        // Keeps only yaw so the body stays upright, for example after LookAt toward a victim
        // standing higher or lower.
        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);

        if (!_agent.pathPending)
        {
            // Stops the agent once it is within stopping distance and has no path or no velocity.
            if (_agent.remainingDistance <= _agent.stoppingDistance)
            {
                if (!_agent.hasPath || _agent.velocity.sqrMagnitude == 0f)
                {
                    // Stop the agent
                    _agent.isStopped = true;
                }
            }
        }

        // Within 1.5 units of a victim in character mode, it attacks, stands still and faces the
        // victim; on every other frame the else branch sets isStopped to false, which replaces the
        // stop set just above.
        if (aiMode == AIMode.LookingForCharacter && victim != null && Vector3.Distance(transform.position, victim.transform.position) < 1.5f)
        {
            Attack();
            _agent.isStopped = true;
            transform.LookAt(victim.transform.position);
        } else
        {
            _agent.isStopped = false;
        }

        if(!knockedBack)
            _animator.SetBool("walking", _agent.velocity.magnitude > 0.5f);
    }

    bool Close()
    {
        // True when goal is closer than maxRange.
        return Vector3.Distance(transform.position, goal) < maxRange;
    }

    bool CanSee()
    {
        RaycastHit hit;

        // True when the line to goal crosses any collider on sightMask, triggers included.
        if (Physics.Linecast(transform.position, goal, out hit, sightMask, QueryTriggerInteraction.Collide))
            return true;
        return false;
    }

    protected override Vector3 KnockBack(Vector3 source, float force)
    {
        Vector3 dir = base.KnockBack(source, force);
        print(dir);
        // Path and velocity calls on the agent need it placed on a NavMesh; otherwise only the
        // base knockback applies.
        if (_agent.isOnNavMesh)
        {
            _agent.ResetPath();
            _agent.velocity = dir;
        }
        return dir;
    }

    protected override void ResetKnockBack()
    {
        base.ResetKnockBack();
        // Clears the pushed velocity so the agent doesn't keep drifting once knockback ends.
        _agent.velocity = Vector3.zero;
    }

    protected override void Start()
    {
        base.Start();
        // Copies currSpeed into the agent after base setup.
        SetSpeed();
    }

    private void Awake()
    {
        // The agent is cached in Awake, so it is ready before Start and SetSpeed use it.
        _agent = GetComponent<NavMeshAgent>();
    }

    [Button]
    public override void Die()
    {
        base.Die();
        // With the collider and agent disabled, the body no longer takes physics queries and no
        // longer navigates.
        GetComponent<Collider>().enabled = false;
        _agent.enabled = false;
    }

    protected override void SetSpeed(float newSpeed)
    {
        currSpeed = newSpeed;
        _agent.speed = newSpeed;
    }

    public int id;
    public GameObject[] numbers;

    protected override void SetHP(int newHP)
    {
        currHP = newHP;
        // Shows the numbers entry for id, so id is 1-based and must be between 1 and
        // numbers.Length.
        numbers[id - 1].SetActive(true);
    }
}
