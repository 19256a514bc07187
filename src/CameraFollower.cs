using UnityEngine;

/// <summary>
/// Moves the pivot onto the target each frame and shakes this transform around a fixed local rest
/// point.
/// </summary>
public class CameraFollower : MonoBehaviour
{
    public Transform target; // The target GameObject to follow
    public float smoothTime = 0.3f; // Smoothing time for camera movement
    public float cameraDistance;

    public static CameraFollower Instance;

    private AnimationCurve currCurve;
    bool shaking;
    float duration;
    float elapsedTime = 0f;
    Vector3 realPos;
    float multiplier;

    [SerializeField] GameObject pivot;

    private Vector3 velocity = Vector3.zero;

    private void Awake()
    {
        Instance = this; 
        // Local rest position on the pivot, captured once; every shake offset is added to it and it
        // is restored afterwards, so this transform must not be moved on the pivot by anything else.
        realPos = transform.localPosition;
    }

    /// <summary>
    /// A new call restarts the shake from zero and replaces any shake already running.
    /// </summary>
    public void StartShake(float duration, float multiplier, AnimationCurve curve)
    {
        this.duration = duration;
        this.multiplier = multiplier;
        shaking = true;
        elapsedTime = 0;
        currCurve = curve;
    }

    private Vector3 delta = Vector3.zero;

    public void SetTarget(Transform newTarget)
    {
        target = newTarget;
    }

    void LateUpdate()
    {
        if (target == null)
            return;

        // Only the pivot follows; smoothTime, velocity and cameraDistance are not used by this
        // method.
        pivot.transform.position = target.transform.position;

        if (shaking)
        {
            if (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                // Curve input runs from 0 to about 1, e.g. 0.05s into a 0.1s shake samples the
                // curve at 0.5.
                float strength = currCurve.Evaluate(elapsedTime / duration);
                transform.localPosition = realPos + Random.insideUnitSphere * strength * multiplier;
            }
            else
            {
                shaking = false;
                transform.localPosition = realPos;
            }
        }
            
    }

}
