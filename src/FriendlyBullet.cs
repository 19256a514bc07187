/*
 * Shows blood on hits against layer 6 and wall particles otherwise, then runs the base projectile
 * hit handling.
 */
using UnityEngine;

public class FriendlyBullet : Projectile
{
    public override void OnHit(Vector3 hitLocation, Transform hitObject)
    {
        if(hitObject.gameObject.layer == 6)
        {
            ParticleManager.Instance.SpawnBlood(hitLocation);
        } else
        {
            ParticleManager.Instance.SpawnWall(hitLocation);
        }
        base.OnHit(hitLocation, hitObject);
    }
}
