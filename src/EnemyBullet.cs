/*
 * Spawns blood on hits against layer 7 or against layer-3 objects tagged Player, and wall
 * particles otherwise, then passes the hit on to the base projectile handling.
 */
using UnityEngine;

public class EnemyBullet : Projectile
{
    public override void OnHit(Vector3 hitLocation, Transform hitObject)
    {
        if (hitObject.gameObject.layer == 7)
        {
            ParticleManager.Instance.SpawnBlood(hitLocation);
        }
        else if (hitObject.gameObject.layer == 3 && hitObject.tag == "Player")
        {
            ParticleManager.Instance.SpawnBlood(hitLocation);
        }
        else
        {
            ParticleManager.Instance.SpawnWall(hitLocation);
        }
        base.OnHit(hitLocation, hitObject);
    }
}
