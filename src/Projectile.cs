/*
 * Base class for projectiles. Shoot launches the projectile along the source's forward direction.
 * The renderer stays hidden until makeVisibleTime has passed, and the object is destroyed after
 * timeToLive. Each frame a short ray is cast ahead along the velocity to detect hits on shootable
 * layers.
 */
using UnityEngine;

public abstract class Projectile : MonoBehaviour
{
    protected Rigidbody _rb;
    [SerializeField] protected float hitDistance;

    [SerializeField] protected LayerMask shootable;
    [SerializeField] protected float timeToLive;
    [SerializeField] protected float damage;
    [SerializeField] private Renderer _renderer;
    [SerializeField] protected float makeVisibleTime;

    protected Transform source;

    protected virtual void Awake()
    {
        _rb = GetComponent<Rigidbody>();
    }
    
    protected virtual void Update()
    {
        // Looks only hitDistance ahead along the current velocity. OnHit is called from inside
        // this ray check.
        if(Physics.Raycast(transform.position, Vector3.Normalize(_rb.velocity), out RaycastHit hit, hitDistance, shootable))
        {
            OnHit(hit.point, hit.transform);
        }

        transform.forward = Vector3.Normalize(_rb.velocity);
        Debug.DrawLine(transform.position, transform.position + transform.forward * hitDistance);
    }

    private void MakeVisible()
    {
        // Moves the projectile back to the source and re-aims it along the source's current
        // forward direction at the same speed. If the source turned during the hidden delay, the
        // shot appears from where it points now.
        if(_rb != null && source != null)
        {
            Vector3 currVelocity = _rb.velocity;
            _rb.velocity = Vector3.zero;
            _rb.position = source.position;
            _rb.velocity = source.forward * currVelocity.magnitude;
        }

        _renderer.enabled = true;
    }

    public virtual void Shoot(Transform source, float speed)
    {
        this.source = source;

        Invoke(nameof(MakeVisible), makeVisibleTime);

        _rb.velocity = Vector3.Normalize(source.forward) * speed;
        Destroy(gameObject, timeToLive);
    }
    
    /// <summary>
    /// The default hit just destroys the projectile. Overrides can add effects.
    /// </summary>
    public virtual void OnHit(Vector3 hitLocation, Transform hitObject)
    {
        Destroy(gameObject);
    }

    private void OnDrawGizmos() {
        
    }
}
