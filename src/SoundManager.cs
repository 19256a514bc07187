using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    [SerializeField] private AudioClip tileTurn;
    [SerializeField] private AudioClip meleePickup;
    [SerializeField] private AudioClip treasurePickup;

    private AudioSource _source;

    private void Awake()
    {
        Instance = this;
        _source = GetComponent<AudioSource>();
    }

    public void PlayTileTurn()
    {
        _source.PlayOneShot(tileTurn);
    }

    public void PlayMeleePickup()
    {
        _source.PlayOneShot(meleePickup);
    }

    public void PlayTreasurePickup()
    {
        _source.PlayOneShot(treasurePickup);
    }
}
