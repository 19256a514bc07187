/*
 * Scene-wide access point for spawning blood and wall hit effects. Each effect is destroyed
 * particleTime seconds after it is spawned.
 */
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    public static ParticleManager Instance;
    [SerializeField] public GameObject bloodParticle;
    [SerializeField] public GameObject wallParticle;
    [SerializeField] private float particleTime;

    private void Awake() {
        Instance = this;
    }

    public void SpawnBlood(Vector3 location)
    {
        GameObject g = Instantiate(bloodParticle, location, Quaternion.identity);

        Destroy(g, particleTime);
    }

    public void SpawnWall(Vector3 location)
    {
        GameObject g =Instantiate(wallParticle, location, Quaternion.identity);

        Destroy(g, particleTime);
    }
}
