/*
 * A thrown pistol projectile. It flies straight until a sphere cast ahead hits something on the
 * shootable mask or timeToLive runs out, then homes back toward the player at its current speed.
 * Within 0.4 units of the player, it tells its parent Colt to turn attacks back on and destroys
 * itself. A hit shakes the camera and plays a sound and particles.
 */
using UnityEngine;

public class FlyingColt : Projectile
{
    public Colt parentColt;
    bool returning;

    [SerializeField] AnimationCurve bashCurve;

    [SerializeField] AudioSource _source;
    [SerializeField] AudioClip coltHit, coltWallHit;

    [SerializeField] public float primaryDamage;

    protected override void Awake()
    {
        base.Awake();
        parentColt = FindObjectOfType<Colt>();
        // Sounds play through the Colt's AudioSource, so they keep playing after this object is
        // destroyed.
        _source = parentColt.GetComponent<AudioSource>();
    }

    void Start()
    {
        damage = SaveManager.Instance.currPistolWhip;
        returning = false;
        // Forces the return after timeToLive even when nothing is hit.
        Invoke("AutomaticReturn", timeToLive);
	}
	
    protected override void Update()
    {
        if(!returning)
        {
            // A 0.3-radius cast along the direction of travel; a single hit counts, because
            // returning is set right after and the return leg does no casting.
            if(Physics.SphereCast(transform.position, .3f, Vector3.Normalize(_rb.velocity), out RaycastHit hit, hitDistance, shootable))
            {
                OnHit(hit.point, hit.transform);
                returning = true;
            }
            Debug.DrawLine(transform.position, transform.position + transform.forward * hitDistance);
        } else
        {
            // Keeps the speed but turns toward the player every frame, so the return homes in.
            _rb.velocity = Vector3.Normalize(PlayerController.Instance.transform.position - transform.position) * _rb.velocity.magnitude;

            if (Vector3.Distance(transform.position, PlayerController.Instance.transform.position) < .4)
            {
                parentColt.CanAttackToggle();
                Destroy(gameObject);
            }

        }
        // The model always faces its direction of travel.
        transform.forward = Vector3.Normalize(_rb.velocity);
	}

    void AutomaticReturn()
    {
        returning = true;
    }

    public override void Shoot(Transform source, float speed)
    {
        this.source = source;
		Invoke("MakeVisible", makeVisibleTime);
        // Speed is applied along the normalized forward of the source, so the source transform's
        // scale doesn't change it.
        _rb.velocity = Vector3.Normalize(source.forward) * speed;
    }

    public override void OnHit(Vector3 hitLocation, Transform hitObject)
    {
        CameraFollower.Instance.StartShake(0.1f, 0.3f, bashCurve);
        if (hitObject.gameObject.layer == 7)
        {
            _source.PlayOneShot(coltHit, 0.5f);
            print("hit someone");
            ParticleManager.Instance.SpawnBlood(hitLocation);
            print(primaryDamage);

        }
        else
        {
            _source.PlayOneShot(coltWallHit, 0.5f);
            ParticleManager.Instance.SpawnWall(hitLocation);
        }
    }
}
