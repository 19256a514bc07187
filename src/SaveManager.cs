/*
 * Holds the upgrade levels and ammo stored in PlayerPrefs, using the inspector defaults when no
 * value is saved. The values are loaded in Awake, so other scripts read them from Start onward.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;

    [SerializeField] public int defaultHealth;
    [SerializeField] public int defaultHealthReceived;
    [SerializeField] public int defaultKalashBash;
    [SerializeField] public int defaultPistolWhip;
    [SerializeField] public int defaultBullets;

    public int currHealth;
    public int currHealthReceived;
    public int currKalashBash;
    public int currPistolWhip;
    public int currBullets;
    /// <summary>
    /// Multiplier that the main menu applies to currBullets when showing ammo.
    /// </summary>
    public int rate = 50;

    private void Awake()
    {
        Instance = this;

        currHealth = PlayerPrefs.GetInt("health", defaultHealth);
        currHealthReceived = PlayerPrefs.GetInt("healthReceived", defaultHealthReceived);
        currKalashBash = PlayerPrefs.GetInt("kalashBash", defaultKalashBash);
        currPistolWhip = PlayerPrefs.GetInt("pistolWhip", defaultPistolWhip);
        currBullets = PlayerPrefs.GetInt("bullets", defaultBullets);

        // Any key whose value equals its default is written back. On a first run, this stores all
        // five defaults.
        if(currHealth == defaultHealth)
        {
            PlayerPrefs.SetInt("health", currHealth);
        }

        if(currHealthReceived == defaultHealthReceived)
        {
            PlayerPrefs.SetInt("healthReceived", currHealthReceived);
        }

        if(currKalashBash == defaultKalashBash)
        {
            PlayerPrefs.SetInt("kalashBash", currKalashBash);
        }

        if(currPistolWhip == defaultPistolWhip)
        {
            PlayerPrefs.SetInt("pistolWhip", currPistolWhip);
        }

        if(currBullets == defaultBullets)
        {
            PlayerPrefs.SetInt("bullets", currBullets);
        }
    }

    /// <summary>
    /// Resets every value to its default and saves the defaults to PlayerPrefs.
    /// </summary>
    private void ForceUpdate() 
    {
        currBullets = defaultBullets;
        currHealth = defaultHealth;
        currKalashBash = defaultKalashBash;
        currPistolWhip = defaultPistolWhip;
        currHealthReceived = defaultHealthReceived;

        PlayerPrefs.SetInt("bullets", currBullets);
        PlayerPrefs.SetInt("health", currHealth);
        PlayerPrefs.SetInt("healthReceived", currHealthReceived);
        PlayerPrefs.SetInt("kalashBash", currKalashBash);
        PlayerPrefs.SetInt("pistolWhip", currPistolWhip);
    }

    /// <summary>
    /// Writes only to PlayerPrefs. The matching curr field is not changed until the next Awake.
    /// </summary>
    public void SetPref(string name, int amount)
    {
        PlayerPrefs.SetInt(name, amount);
    }
}
